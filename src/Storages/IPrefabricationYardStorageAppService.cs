/*
 * CRUD contract for storage areas with unfiltered paged lists, separate create and update inputs,
 * and an unpaged GetAllListAsync mapped to GET.
 */
using System;
using System.Threading.Tasks;
using Volo.Abp.Application.Dtos;
using Volo.Abp.Application.Services;
using Zalvotia.Ics.PrefabricationYard.Storages.Dtos;

namespace Zalvotia.Ics.PrefabricationYard.Storages;

public interface IPrefabricationYardStorageAppService
    : ICrudAppService<PrefabricationYardStorageDto, Guid, PagedAndSortedResultRequestDto, CreatePrefabricationYardStorageDto, UpdatePrefabricationYardStorageDto>
{
    Task<ListResultDto<PrefabricationYardStorageDto>> GetAllListAsync();
}
