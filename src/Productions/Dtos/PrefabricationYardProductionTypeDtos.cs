/*
 * Production type DTOs: a name and a code, one input for both create and update, and a paged list
 * input with an optional Filter string.
 */
using System;
using Volo.Abp.Application.Dtos;

namespace Zalvotia.Ics.PrefabricationYard.Productions.Dtos;

public class PrefabricationYardProductionTypeDto : EntityDto<Guid>
{
    public string Name { get; set; } = string.Empty;
    public string Code { get; set; } = string.Empty;
}

public class CreateUpdatePrefabricationYardProductionTypeDto
{
    public string Name { get; set; } = string.Empty;
    public string Code { get; set; } = string.Empty;
}

public class PrefabricationYardProductionTypeGetListInput : PagedAndSortedResultRequestDto
{
    public string? Filter { get; set; }
}
