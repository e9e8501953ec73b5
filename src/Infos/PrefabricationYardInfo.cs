/*
 * The yard entity, only a Guid id and a name, with a repository interface adding nothing to
 * IRepository.
 */
using System;
using Volo.Abp.Domain.Entities;
using Volo.Abp.Domain.Repositories;

namespace Zalvotia.Ics.PrefabricationYard.Infos;

public class PrefabricationYardInfo : Entity<Guid>
{
    public string Name { get; set; } = string.Empty;
}

public interface IPrefabricationYardInfoRepository : IRepository<PrefabricationYardInfo, Guid>
{
}
