/*
 * Pedestal area entity: a named, indexed area of a yard, referenced by YardId only, with a plain
 * repository interface.
 */
using System;
using Volo.Abp.Domain.Entities;
using Volo.Abp.Domain.Repositories;

namespace Zalvotia.Ics.PrefabricationYard.Pedestals;

public class PrefabricationYardPedestalArea : Entity<Guid>
{
    public Guid YardId { get; set; }
    public string Name { get; set; } = string.Empty;
    public int Index { get; set; }
}

public interface IPrefabricationYardPedestalAreaRepository : IRepository<PrefabricationYardPedestalArea, Guid>
{
}
