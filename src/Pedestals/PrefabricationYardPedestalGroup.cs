/*
 * Pedestal group entity, pointing to its yard and its area by id without navigation properties,
 * plus a plain repository interface.
 */
using System;
using Volo.Abp.Domain.Entities;
using Volo.Abp.Domain.Repositories;

namespace Zalvotia.Ics.PrefabricationYard.Pedestals;

public class PrefabricationYardPedestalGroup : Entity<Guid>
{
    public Guid YardId { get; set; }
    public Guid AreaId { get; set; }
    public string Name { get; set; } = string.Empty;
}

public interface IPrefabricationYardPedestalGroupRepository : IRepository<PrefabricationYardPedestalGroup, Guid>
{
}
