/*
 * CRUD contract for pedestal areas, with separate create and update inputs, a filterable paged
 * list input, and an unpaged GetAllListAsync.
 */
using System;
using System.Threading.Tasks;
using Volo.Abp.Application.Dtos;
using Volo.Abp.Application.Services;
using Zalvotia.Ics.PrefabricationYard.Pedestals.Dtos;

namespace Zalvotia.Ics.PrefabricationYard.Pedestals;

public interface IPrefabricationYardPedestalAreaAppService
    : ICrudAppService<PrefabricationYardPedestalAreaDto, Guid, PrefabricationYardPedestalAreaGetListInput, CreatePrefabricationYardPedestalAreaDto, UpdatePrefabricationYardPedestalAreaDto>
{
    Task<ListResultDto<PrefabricationYardPedestalAreaDto>> GetAllListAsync();
}
