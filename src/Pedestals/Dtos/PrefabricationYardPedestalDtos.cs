/*
 * Carries pedestals to and from the application service. The output has the entity's fields plus
 * group, yard and production type names, and PolygonData as a list of double arrays where the
 * entity keeps one string. Create takes a GroupId but no YardId, state or component ids; update
 * has no GroupId or YardId at all. The paged request adds a Filter and a RequestType, while the
 * production and in-storage list inputs are unpaged.
 */
using System;
using System.Collections.Generic;
using Volo.Abp.Application.Dtos;
using Zalvotia.Ics.PrefabricationYard.Enums;

namespace Zalvotia.Ics.PrefabricationYard.Pedestals.Dtos;

public class PrefabricationYardPedestalDto : EntityDto<Guid>
{
    public string Name { get; set; } = string.Empty;
    public int Index { get; set; }
    public Guid GroupId { get; set; }
    public string? GroupName { get; set; }
    public Guid YardId { get; set; }
    public string? YardName { get; set; }
    public Guid? ProductionTypeId { get; set; }
    public string? ProductionTypeName { get; set; }
    public PrefabricationYardPedestalType PedestalType { get; set; }
    public PrefabricationYardPedestalState State { get; set; }
    public Guid? ComponentId { get; set; }
    public Guid? ComponentId2 { get; set; }
    /// <summary>
    /// Entity and DTO hold PolygonData in different types, so each direction needs its own
    /// conversion.
    /// </summary>
    public List<double[]>? PolygonData { get; set; }
}

public class CreatePrefabricationYardPedestalDto
{
    public string Name { get; set; } = string.Empty;
    public int Index { get; set; }
    public Guid GroupId { get; set; }
    public Guid? ProductionTypeId { get; set; }
    public PrefabricationYardPedestalType PedestalType { get; set; }
    public List<double[]>? PolygonData { get; set; }
}

public class UpdatePrefabricationYardPedestalDto
{
    public string Name { get; set; } = string.Empty;
    public int Index { get; set; }
    public Guid? ProductionTypeId { get; set; }
    public PrefabricationYardPedestalType PedestalType { get; set; }
    public PrefabricationYardPedestalState State { get; set; }
    public Guid? ComponentId { get; set; }
    public Guid? ComponentId2 { get; set; }
    public List<double[]>? PolygonData { get; set; }
}

public class PrefabricationYardPedestalRequestDto : PagedAndSortedResultRequestDto
{
    public string? Filter { get; set; }
    public PrefabricationYardPedestalRequestType RequestType { get; set; }
}

public class PrefabricationYardPedestalGetProductionListInput
{
    public string? Filter { get; set; }
    public PrefabricationYardPedestalState? State { get; set; }
    public Guid? ProductionTypeId { get; set; }
    public string? ProductionTypeCode { get; set; }
}

public class PrefabricationYardPedestalGetInStorageListInput
{
    public string? Filter { get; set; }
}
