/*
 * EF Core context exposing one set per yard entity, six in all; the EF module registers it for
 * SQLite and creates its schema, and the repositories are typed to it.
 */
using Microsoft.EntityFrameworkCore;
using Zalvotia.Ics.PrefabricationYard.Infos;
using Zalvotia.Ics.PrefabricationYard.Pedestals;
using Zalvotia.Ics.PrefabricationYard.Productions;
using Zalvotia.Ics.PrefabricationYard.Storages;

namespace Zalvotia.Ics.PrefabricationYard.EntityFrameworkCore;

public class PrefabricationYardDbContext : DbContext
{
    public PrefabricationYardDbContext(DbContextOptions<PrefabricationYardDbContext> options)
        : base(options)
    {
    }

    /// <summary>
    /// With no OnModelCreating, EF conventions map every set: Id becomes the key and enums are
    /// stored as integers.
    /// </summary>
    public DbSet<PrefabricationYardInfo> Infos => Set<PrefabricationYardInfo>();
    public DbSet<PrefabricationYardPedestalArea> PedestalAreas => Set<PrefabricationYardPedestalArea>();
    public DbSet<PrefabricationYardPedestalGroup> PedestalGroups => Set<PrefabricationYardPedestalGroup>();
    public DbSet<PrefabricationYardPedestal> Pedestals => Set<PrefabricationYardPedestal>();
    public DbSet<PrefabricationYardProductionType> ProductionTypes => Set<PrefabricationYardProductionType>();
    public DbSet<PrefabricationYardStorage> Storages => Set<PrefabricationYardStorage>();
}
