using System;
using System.Collections.Generic;

namespace Zalvotia.Ics.PrefabricationYard.Storages.Etos;

/// <summary>The storage area carried by its created, updated and deleted events.</summary>
public class PrefabricationYardStorageEto
{
    public Guid Id { get; set; }
    public Guid YardId { get; set; }
    public string? YardName { get; set; }
    public List<double[]>? PolygonData { get; set; }
}
