/*
 * Pedestal group DTOs: a group has a yard id, an area id and a name, and create and update take
 * all three. The output adds YardName and AreaName, which the entity does not store.
 */
using System;
using Volo.Abp.Application.Dtos;

namespace Zalvotia.Ics.PrefabricationYard.Pedestals.Dtos;

public class PrefabricationYardPedestalGroupDto : EntityDto<Guid>
{
    public Guid YardId { get; set; }
    public string? YardName { get; set; }
    public Guid AreaId { get; set; }
    public string? AreaName { get; set; }
    public string Name { get; set; } = string.Empty;
}

public class CreatePrefabricationYardPedestalGroupDto
{
    public Guid YardId { get; set; }
    public Guid AreaId { get; set; }
    public string Name { get; set; } = string.Empty;
}

public class UpdatePrefabricationYardPedestalGroupDto
{
    public Guid YardId { get; set; }
    public Guid AreaId { get; set; }
    public string Name { get; set; } = string.Empty;
}
