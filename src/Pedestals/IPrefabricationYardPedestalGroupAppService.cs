/*
 * CRUD contract for pedestal groups; GetAllListAsync takes an optional areaId, which over HTTP
 * comes from the query and is null when absent.
 */
using System;
using System.Threading.Tasks;
using Volo.Abp.Application.Dtos;
using Volo.Abp.Application.Services;
using Zalvotia.Ics.PrefabricationYard.Pedestals.Dtos;

namespace Zalvotia.Ics.PrefabricationYard.Pedestals;

public interface IPrefabricationYardPedestalGroupAppService
    : ICrudAppService<PrefabricationYardPedestalGroupDto, Guid, PagedAndSortedResultRequestDto, CreatePrefabricationYardPedestalGroupDto, UpdatePrefabricationYardPedestalGroupDto>
{
    Task<ListResultDto<PrefabricationYardPedestalGroupDto>> GetAllListAsync(Guid? areaId = null);
}
