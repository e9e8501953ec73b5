/*
 * Plain CRUD contract for production types, with a filtered list input and no extra methods.
 */
using System;
using Volo.Abp.Application.Services;
using Zalvotia.Ics.PrefabricationYard.Productions.Dtos;

namespace Zalvotia.Ics.PrefabricationYard.Productions;

public interface IPrefabricationYardProductionTypeAppService
    : ICrudAppService<PrefabricationYardProductionTypeDto, Guid, PrefabricationYardProductionTypeGetListInput, CreateUpdatePrefabricationYardProductionTypeDto>
{
}
