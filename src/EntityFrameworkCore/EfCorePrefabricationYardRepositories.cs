/*
 * Declares an EF Core repository for each of the six yard entities, keyed by Guid and typed to
 * PrefabricationYardDbContext. Each class only passes its service provider to the EfCoreRepository
 * base, from which every query and write comes, and implements that entity's own repository
 * interface; since those interfaces add nothing to IRepository, the classes need no members.
 */
using System;
using Volo.Abp.Domain.Repositories.EntityFrameworkCore;
using Zalvotia.Ics.PrefabricationYard.Infos;
using Zalvotia.Ics.PrefabricationYard.Pedestals;
using Zalvotia.Ics.PrefabricationYard.Productions;
using Zalvotia.Ics.PrefabricationYard.Storages;

namespace Zalvotia.Ics.PrefabricationYard.EntityFrameworkCore;

/// <summary>
/// A new entity needs a class shaped like these, its repository interface and a DbSet in
/// PrefabricationYardDbContext.
/// </summary>
public class EfCorePrefabricationYardInfoRepository(IServiceProvider serviceProvider)
    : EfCoreRepository<PrefabricationYardDbContext, PrefabricationYardInfo, Guid>(serviceProvider), IPrefabricationYardInfoRepository;

public class EfCorePrefabricationYardPedestalAreaRepository(IServiceProvider serviceProvider)
    : EfCoreRepository<PrefabricationYardDbContext, PrefabricationYardPedestalArea, Guid>(serviceProvider), IPrefabricationYardPedestalAreaRepository;

public class EfCorePrefabricationYardPedestalGroupRepository(IServiceProvider serviceProvider)
    : EfCoreRepository<PrefabricationYardDbContext, PrefabricationYardPedestalGroup, Guid>(serviceProvider), IPrefabricationYardPedestalGroupRepository;

public class EfCorePrefabricationYardPedestalRepository(IServiceProvider serviceProvider)
    : EfCoreRepository<PrefabricationYardDbContext, PrefabricationYardPedestal, Guid>(serviceProvider), IPrefabricationYardPedestalRepository;

public class EfCorePrefabricationYardProductionTypeRepository(IServiceProvider serviceProvider)
    : EfCoreRepository<PrefabricationYardDbContext, PrefabricationYardProductionType, Guid>(serviceProvider), IPrefabricationYardProductionTypeRepository;

public class EfCorePrefabricationYardStorageRepository(IServiceProvider serviceProvider)
    : EfCoreRepository<PrefabricationYardDbContext, PrefabricationYardStorage, Guid>(serviceProvider), IPrefabricationYardStorageRepository;
