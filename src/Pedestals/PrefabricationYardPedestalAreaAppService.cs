/*
 * Serves create, read, update, delete and listing of pedestal areas through ABP's generic CRUD
 * service. List queries are narrowed by optional yard, name and index filters. Each single-entity
 * output DTO has its yard name filled in by a lookup in the yard info repository. Create, update
 * and delete are checked against the permission names declared here.
 */
using Zalvotia.Ics.PrefabricationYard.Infos;
using Zalvotia.Ics.PrefabricationYard.Pedestals.Dtos;
using System;
using System.Linq;
using System.Threading.Tasks;
using Volo.Abp.Application.Dtos;
using Volo.Abp.Application.Services;
using Volo.Abp.Domain.Repositories;

namespace Zalvotia.Ics.PrefabricationYard.Pedestals
{
    public class PrefabricationYardPedestalAreaAppService : CrudAppService<
        PrefabricationYardPedestalArea,
        PrefabricationYardPedestalAreaDto,
        Guid,
        PrefabricationYardPedestalAreaGetListInput,
        CreatePrefabricationYardPedestalAreaDto,
        UpdatePrefabricationYardPedestalAreaDto>,
        IPrefabricationYardPedestalAreaAppService
    {
        /// <summary>
        /// This is the same repository instance handed to the base class, kept here so
        /// GetAllListAsync can load entities directly.
        /// </summary>
        private readonly IPrefabricationYardPedestalAreaRepository _repository;
        private readonly IPrefabricationYardInfoRepository _yardInfoRepository;

        /// <summary>
        /// The base service checks this permission name before creating an entity.
        /// </summary>
        protected override string CreatePolicyName { get; set; } = "PrefabricationYard.PrefabricationYardPedestalArea.Create";
        protected override string UpdatePolicyName { get; set; } = "PrefabricationYard.PrefabricationYardPedestalArea.Update";
        protected override string DeletePolicyName { get; set; } = "PrefabricationYard.PrefabricationYardPedestalArea.Delete";

        public PrefabricationYardPedestalAreaAppService(
            IPrefabricationYardPedestalAreaRepository repository,
            IPrefabricationYardInfoRepository yardInfoRepository)
            : base(repository)
        {
            _repository = repository;
            _yardInfoRepository = yardInfoRepository;
        }

        protected override async Task<IQueryable<PrefabricationYardPedestalArea>> CreateFilteredQueryAsync(PrefabricationYardPedestalAreaGetListInput input)
        {
            var query = await base.CreateFilteredQueryAsync(input);

            // Each WhereIf adds its condition only when that input is set, and the conditions
            // combine with AND. Name uses a substring match, so "A1" also matches "Area A10".
            query = query
                .WhereIf(input.YardId.HasValue,
                    x => x.YardId == input.YardId)
                .WhereIf(!string.IsNullOrWhiteSpace(input.Name),
                    x => x.Name.Contains(input.Name))
                .WhereIf(input.Index.HasValue,
                    x => x.Index == input.Index);

            return query;
        }

        protected override async Task<PrefabricationYardPedestalAreaDto> MapToGetOutputDtoAsync(PrefabricationYardPedestalArea entity)
        {
            var dto = await base.MapToGetOutputDtoAsync(entity);
            // Look up the PrefabricationYardInfo and set YardName
            var yardInfo = await _yardInfoRepository.FirstOrDefaultAsync(_ => _.Id == dto.YardId);
            if (yardInfo != null)
                dto.YardName = yardInfo.Name;
            return dto;
        }

        /// <summary>
        /// Returns every stored area, with no paging or filtering.
        /// </summary>
        public virtual async Task<ListResultDto<PrefabricationYardPedestalAreaDto>> GetAllListAsync()
        {
            var entities = await _repository.GetListAsync();
            return new ListResultDto<PrefabricationYardPedestalAreaDto>(
                await MapToGetListOutputDtosAsync(entities)
            );
        }
    }
}
