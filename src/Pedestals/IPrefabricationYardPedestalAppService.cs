/*
 * CRUD contract for pedestals, paged by PrefabricationYardPedestalRequestDto, plus four unpaged
 * lists, each mapped to a GET route over HTTP.
 */
using System;
using System.Threading.Tasks;
using Volo.Abp.Application.Dtos;
using Volo.Abp.Application.Services;
using Zalvotia.Ics.PrefabricationYard.Pedestals.Dtos;

namespace Zalvotia.Ics.PrefabricationYard.Pedestals;

public interface IPrefabricationYardPedestalAppService
    : ICrudAppService<PrefabricationYardPedestalDto, Guid, PrefabricationYardPedestalRequestDto, CreatePrefabricationYardPedestalDto, UpdatePrefabricationYardPedestalDto>
{
    Task<ListResultDto<PrefabricationYardPedestalDto>> GetAllListAsync(Guid? yardId);

    /// <summary>
    /// Over HTTP this is GET .../all-free-list with id read from the query string, as that route
    /// has no id segment; left out, id is null.
    /// </summary>
    Task<ListResultDto<PrefabricationYardPedestalDto>> GetAllFreeListAsync(Guid? id);

    Task<ListResultDto<PrefabricationYardPedestalDto>> GetProductionListAsync(PrefabricationYardPedestalGetProductionListInput input);

    Task<ListResultDto<PrefabricationYardPedestalDto>> GetInStorageListAsync(PrefabricationYardPedestalGetInStorageListInput input);
}
