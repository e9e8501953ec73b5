/*
 * Storage area entity: the yard it belongs to and its polygon data kept as one string, empty by
 * default.
 */
using System;
using Volo.Abp.Domain.Entities;
using Volo.Abp.Domain.Repositories;

namespace Zalvotia.Ics.PrefabricationYard.Storages;

public class PrefabricationYardStorage : Entity<Guid>
{
    public Guid YardId { get; set; }
    public string PolygonData { get; set; } = string.Empty;
}

public interface IPrefabricationYardStorageRepository : IRepository<PrefabricationYardStorage, Guid>
{
}
