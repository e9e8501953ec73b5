/*
 * Production type entity, a name and a code, which pedestals reference by ProductionTypeId; its
 * repository interface adds nothing.
 */
using System;
using Volo.Abp.Domain.Entities;
using Volo.Abp.Domain.Repositories;

namespace Zalvotia.Ics.PrefabricationYard.Productions;

public class PrefabricationYardProductionType : Entity<Guid>
{
    public string Name { get; set; } = string.Empty;
    public string Code { get; set; } = string.Empty;
}

public interface IPrefabricationYardProductionTypeRepository : IRepository<PrefabricationYardProductionType, Guid>
{
}
