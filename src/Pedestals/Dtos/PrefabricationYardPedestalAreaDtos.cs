/*
 * Pedestal area DTOs: an area has its yard's id, a name and an Index. The output adds YardName,
 * which the entity lacks; create and update are separate but identical classes, and the list input
 * adds optional YardId, Name and Index to paging and sorting.
 */
using System;
using Volo.Abp.Application.Dtos;

namespace Zalvotia.Ics.PrefabricationYard.Pedestals.Dtos;

public class PrefabricationYardPedestalAreaDto : EntityDto<Guid>
{
    public Guid YardId { get; set; }
    public string? YardName { get; set; }
    public string Name { get; set; } = string.Empty;
    public int Index { get; set; }
}

public class CreatePrefabricationYardPedestalAreaDto
{
    public Guid YardId { get; set; }
    public string Name { get; set; } = string.Empty;
    public int Index { get; set; }
}

public class UpdatePrefabricationYardPedestalAreaDto
{
    public Guid YardId { get; set; }
    public string Name { get; set; } = string.Empty;
    public int Index { get; set; }
}

public class PrefabricationYardPedestalAreaGetListInput : PagedAndSortedResultRequestDto
{
    public Guid? YardId { get; set; }
    public string? Name { get; set; }
    public int? Index { get; set; }
}
