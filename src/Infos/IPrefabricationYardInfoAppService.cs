/*
 * CRUD contract for yards with one input for create and update, unfiltered paged lists, and an
 * unpaged GetAllListAsync mapped to a GET route ending in /all-list.
 */
using System;
using System.Threading.Tasks;
using Volo.Abp.Application.Dtos;
using Volo.Abp.Application.Services;
using Zalvotia.Ics.PrefabricationYard.Infos.Dtos;

namespace Zalvotia.Ics.PrefabricationYard.Infos;

public interface IPrefabricationYardInfoAppService
    : ICrudAppService<PrefabricationYardInfoDto, Guid, PagedAndSortedResultRequestDto, CreateUpdatePrefabricationYardInfoDto>
{
    Task<ListResultDto<PrefabricationYardInfoDto>> GetAllListAsync();
}
