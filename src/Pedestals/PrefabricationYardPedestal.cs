/*
 * The pedestal entity and its repository interface. A pedestal keeps its YardId alongside its
 * GroupId, though the group also carries a YardId, and stores PolygonData as one string, empty by
 * default, not as a list.
 */
using System;
using Zalvotia.Ics.PrefabricationYard.Enums;
using Volo.Abp.Domain.Entities;
using Volo.Abp.Domain.Repositories;

namespace Zalvotia.Ics.PrefabricationYard.Pedestals;

public class PrefabricationYardPedestal : Entity<Guid>
{
    public string Name { get; set; } = string.Empty;
    public int Index { get; set; }
    public Guid GroupId { get; set; }
    public Guid YardId { get; set; }
    public Guid? ProductionTypeId { get; set; }
    public PrefabricationYardPedestalType PedestalType { get; set; }
    public PrefabricationYardPedestalState State { get; set; }
    public Guid? ComponentId { get; set; }
    public Guid? ComponentId2 { get; set; }
    public string PolygonData { get; set; } = string.Empty;
}

public interface IPrefabricationYardPedestalRepository : IRepository<PrefabricationYardPedestal, Guid>
{
}
