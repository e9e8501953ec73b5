/*
 * Exposes create, read, update, delete and paged listing of yard storage records through the
 * generic CRUD service. It adds the owning yard's name to single-item results and offers an
 * unpaged list of every storage. The storage repository serves the base CRUD calls. A second
 * repository for yard info is used only to look up the yard name.
 */
using System;
using System.Linq.Dynamic.Core;
using System.Threading.Tasks;
using Zalvotia.Ics.PrefabricationYard.Infos;
using Zalvotia.Ics.PrefabricationYard.Storages.Dtos;
using Volo.Abp.Application.Dtos;
using Volo.Abp.Application.Services;
using Volo.Abp.Domain.Repositories;

namespace Zalvotia.Ics.PrefabricationYard.Storages;

public class PrefabricationYardStorageAppService
    : CrudAppService<
        PrefabricationYardStorage,
        PrefabricationYardStorageDto,
        Guid,
        PagedAndSortedResultRequestDto,
        CreatePrefabricationYardStorageDto,
        UpdatePrefabricationYardStorageDto>,
    IPrefabricationYardStorageAppService
{
    protected override string CreatePolicyName { get; set; } = "PrefabricationYard.PrefabricationYardStorage.Create";
    protected override string UpdatePolicyName { get; set; } = "PrefabricationYard.PrefabricationYardStorage.Update";
    protected override string DeletePolicyName { get; set; } = "PrefabricationYard.PrefabricationYardStorage.Delete";

    private readonly IPrefabricationYardStorageRepository _repository;
    private readonly IPrefabricationYardInfoRepository _yardInfoRepository;

    public PrefabricationYardStorageAppService(
        IPrefabricationYardStorageRepository repository,
        IPrefabricationYardInfoRepository yardInfoRepository)
        : base(repository)
    {
        _repository = repository;
        _yardInfoRepository = yardInfoRepository;
    }

    /// <summary>
    /// Runs after the base mapping so dto.YardId is already filled. It then makes one extra
    /// repository call per storage to fetch the yard's Name.
    /// </summary>
    protected override async Task<PrefabricationYardStorageDto> MapToGetOutputDtoAsync(PrefabricationYardStorage entity)
    {
        var dto = await base.MapToGetOutputDtoAsync(entity);

        // Look up the yard's name
        var yard = await _yardInfoRepository.GetAsync(dto.YardId);
        dto.YardName = yard.Name;

        return dto;
    }

    /// <summary>
    /// Returns every storage row with no paging, sorting or filtering, so the size of the result
    /// grows with the table. DTOs come from the base list-mapping path, not from the single-item
    /// method above.
    /// </summary>
    public virtual async Task<ListResultDto<PrefabricationYardStorageDto>> GetAllListAsync()
    {
        var entities = await _repository.GetListAsync();
        var dtos = await MapToGetListOutputDtosAsync(entities);
        return new ListResultDto<PrefabricationYardStorageDto>(dtos);
    }
}
