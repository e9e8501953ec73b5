/*
 * Integration tests that start the application module with its EF Core module on a SQLite file of
 * the test's own, then drive the yard, area, group, pedestal, production type and storage services
 * through one service scope. They check stored values, names joined from related records, list
 * filters and published storage events. InitializeAsync runs StartAsync before each test, and a
 * test may call StartAsync again with a permission name to restart the application with that grant
 * removed. TestModule registers one StorageEvents list as the handler of the storage events, so a
 * test reads them in the order the bus delivered them.
 */
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Volo.Abp;
using Volo.Abp.Authorization;
using Volo.Abp.Domain.Entities;
using Volo.Abp.Domain.Entities.Events.Distributed;
using Volo.Abp.EventBus.Distributed;
using Volo.Abp.Modularity;
using Xunit;
using Zalvotia.Ics.PrefabricationYard.EntityFrameworkCore;
using Zalvotia.Ics.PrefabricationYard.Enums;
using Zalvotia.Ics.PrefabricationYard.Infos;
using Zalvotia.Ics.PrefabricationYard.Pedestals;
using Zalvotia.Ics.PrefabricationYard.Pedestals.Dtos;
using Zalvotia.Ics.PrefabricationYard.Productions;
using Zalvotia.Ics.PrefabricationYard.Storages;
using static Zalvotia.Ics.PrefabricationYard.Enums.PrefabricationYardPedestalState;
using StorageEto = Zalvotia.Ics.PrefabricationYard.Storages.Etos.PrefabricationYardStorageEto;
using static Zalvotia.Ics.PrefabricationYard.Enums.PrefabricationYardPedestalType;

namespace Zalvotia.Ics.PrefabricationYard.Tests;

/// <summary>Each test starts the module as the host joins it, with its settings, on a SQLite file of its own.</summary>
public sealed class PrefabricationYardTests : IAsyncLifetime
{
    /// <summary>
    /// xUnit builds a new instance of the class for each test, so the Guid in the name gives each
    /// test its own file under the temp folder.
    /// </summary>
    private readonly string _database = Path.Combine(Path.GetTempPath(), $"yard-{Guid.NewGuid()}.db");
    private IAbpApplicationWithInternalServiceProvider? _application;
    /// <summary>
    /// Scope of the current application, replaced on each restart, so services are fetched through
    /// Get rather than kept across a restart.
    /// </summary>
    private IServiceProvider _services = null!;

    public Task InitializeAsync() => StartAsync();

    public Task DisposeAsync()
    {
        // Disposing first closes the application's connections, and Pooling=false in the
        // connection string keeps no pooled connection holding the SQLite file open, so the delete
        // can go through.
        _application?.Dispose();
        File.Delete(_database);
        return Task.CompletedTask;
    }

    /// <summary>
    /// With notGranted null only children of Permissions:Granted whose value is already null match,
    /// so nothing changes; with a permission name, such as the storage create permission below,
    /// each child holding that name is set to null, so the module reads no grant for it.
    /// </summary>
    private async Task StartAsync(string? notGranted = null)
    {
        // The in-memory source is added after appsettings.json, so its connection string wins over
        // any set in the file.
        var configuration = new ConfigurationBuilder().AddJsonFile("appsettings.json").AddInMemoryCollection(
            new Dictionary<string, string?> { ["ConnectionStrings:Default"] = $"Data Source={_database};Pooling=false" }).Build();
        foreach (var granted in configuration.GetSection("Permissions:Granted").GetChildren().Where(c => c.Value == notGranted))
        {
            granted.Value = null;
        }
        // On a restart the running application is disposed before the next one is created.
        _application?.Dispose();
        _application = await AbpApplicationFactory.CreateAsync<TestModule>(options => options.Services.ReplaceConfiguration(configuration));
        await _application.InitializeAsync();
        _services = _application.ServiceProvider.CreateScope().ServiceProvider;
    }

    private T Get<T>() where T : notnull => _services.GetRequiredService<T>();
    private IPrefabricationYardInfoAppService Yards => Get<IPrefabricationYardInfoAppService>();
    private IPrefabricationYardPedestalAppService Pedestals => Get<IPrefabricationYardPedestalAppService>();
    private IPrefabricationYardProductionTypeAppService Types => Get<IPrefabricationYardProductionTypeAppService>();
    private IPrefabricationYardStorageAppService Storages => Get<IPrefabricationYardStorageAppService>();

    /// <summary>
    /// Builds yard North, area A and group G; several tests assert on these names.
    /// </summary>
    private async Task<PrefabricationYardPedestalGroupDto> CreateGroupAsync()
    {
        var yard = await Yards.CreateAsync(new() { Name = "North" });
        var area = await Get<IPrefabricationYardPedestalAreaAppService>().CreateAsync(new() { YardId = yard.Id, Name = "A" });
        return await Get<IPrefabricationYardPedestalGroupAppService>().CreateAsync(new() { YardId = yard.Id, AreaId = area.Id, Name = "G" });
    }

    /// <summary>
    /// Create takes only the name and group, so the other fields are set by a following update that
    /// repeats the name; state defaults to the enum's zero value.
    /// </summary>
    private async Task<Guid> CreatePedestalAsync(Guid groupId, int index, PrefabricationYardPedestalType type, Guid? typeId = null,
        PrefabricationYardPedestalState state = default, Guid? componentId = null, Guid? componentId2 = null)
    {
        var id = (await Pedestals.CreateAsync(new() { Name = $"P{index}", GroupId = groupId })).Id;
        await Pedestals.UpdateAsync(id, new()
        {
            Name = $"P{index}", Index = index, PedestalType = type, ProductionTypeId = typeId, State = state,
            ComponentId = componentId, ComponentId2 = componentId2
        });
        return id;
    }

    [Fact]
    public async Task Yard_records_are_created_read_listed_updated_and_deleted()
    {
        var north = await Yards.CreateAsync(new() { Name = "North" });
        var south = await Yards.CreateAsync(new() { Name = "South" });
        Assert.Equal("North", (await Yards.GetAsync(north.Id)).Name);

        // One item per page, sorted by name descending, gives South before North, while TotalCount
        // still counts both yards.
        var page = await Yards.GetListAsync(new() { MaxResultCount = 1, Sorting = "Name desc" });
        Assert.Equal((2, south.Id), (page.TotalCount, Assert.Single(page.Items).Id));

        await Yards.UpdateAsync(north.Id, new() { Name = "East" });
        await Yards.DeleteAsync(south.Id);
        Assert.Equal("East", Assert.Single((await Yards.GetAllListAsync()).Items).Name);
        await Assert.ThrowsAsync<EntityNotFoundException>(() => Yards.GetAsync(south.Id));
    }

    [Fact]
    public async Task Pedestal_areas_carry_the_yard_name_and_filter_by_yard_name_and_index()
    {
        var areas = Get<IPrefabricationYardPedestalAreaAppService>();
        var north = await Yards.CreateAsync(new() { Name = "North" });
        var casting = await areas.CreateAsync(new() { YardId = north.Id, Name = "Casting", Index = 1 });
        var curing = await areas.CreateAsync(new() { YardId = north.Id, Name = "Curing", Index = 2 });
        // This area belongs to an unknown yard; it is still stored, as the count of 3 below shows,
        // but the North filters never return it.
        await areas.CreateAsync(new() { YardId = Guid.NewGuid(), Name = "Casting", Index = 2 });

        // "Cast" matches part of a name, and the yard filter drops the other Casting area.
        var found = Assert.Single((await areas.GetListAsync(new() { YardId = north.Id, Name = "Cast" })).Items);
        Assert.Equal((casting.Id, "North"), (found.Id, found.YardName));
        Assert.Equal(curing.Id, Assert.Single((await areas.GetListAsync(new() { YardId = north.Id, Index = 2 })).Items).Id);
        Assert.Equal(3, (await areas.GetAllListAsync()).Items.Count);
    }

    [Fact]
    public async Task Pedestal_groups_carry_yard_and_area_names_and_list_by_area()
    {
        var group = await CreateGroupAsync();
        var groups = Get<IPrefabricationYardPedestalGroupAppService>();
        // A group under a random area id: the area filter below leaves it out, the unfiltered list
        // counts it.
        await groups.CreateAsync(new() { YardId = group.YardId, AreaId = Guid.NewGuid(), Name = "Other" });

        var read = await groups.GetAsync(group.Id);
        Assert.Equal(("North", "A"), (read.YardName, read.AreaName));
        Assert.Equal(group.Id, Assert.Single((await groups.GetAllListAsync(group.AreaId)).Items).Id);
        Assert.Equal(2, (await groups.GetAllListAsync()).Items.Count);
    }

    [Fact]
    public async Task Pedestals_take_the_yard_of_their_group_and_keep_their_outline()
    {
        var group = await CreateGroupAsync();
        var type = await Types.CreateAsync(new() { Name = "Beams" });
        // No yard is passed; the read below shows the pedestal takes the yard of its group.
        var id = (await Pedestals.CreateAsync(new() { Name = "P1", GroupId = group.Id, PolygonData = [[0, 0], [1.5, 2]] })).Id;

        var read = await Pedestals.GetAsync(id);
        Assert.Equal((group.YardId, "G"), (read.YardId, read.GroupName));
        Assert.Equal([[0, 0], [1.5, 2]], read.PolygonData!);

        await Pedestals.UpdateAsync(id, new() { Name = "P2", ProductionTypeId = type.Id, PolygonData = [[3, 4]] });
        var listed = Assert.Single((await Pedestals.GetListAsync(new() { Filter = "P2" })).Items);
        Assert.Equal(("G", "Beams"), (listed.GroupName, listed.ProductionTypeName));
        Assert.Equal([[3, 4]], listed.PolygonData!);
        // Listing by the group's yard finds the pedestal, a random yard finds none, and null lists
        // all.
        Assert.Single((await Pedestals.GetAllListAsync(group.YardId)).Items);
        Assert.Empty((await Pedestals.GetAllListAsync(Guid.NewGuid())).Items);

        await Pedestals.DeleteAsync(id);
        Assert.Empty((await Pedestals.GetAllListAsync(null)).Items);
    }

    [Fact]
    public async Task A_pedestal_whose_group_is_unknown_is_refused_and_not_stored()
    {
        await Assert.ThrowsAsync<EntityNotFoundException>(() => Pedestals.CreateAsync(new() { GroupId = Guid.NewGuid() }));
        Assert.Empty((await Pedestals.GetAllListAsync(null)).Items);
    }

    [Fact]
    public async Task The_request_type_and_the_in_storage_list_keep_the_empty_pedestals_of_their_kind()
    {
        var group = (await CreateGroupAsync()).Id;
        // Each kind gets one pedestal with only ComponentId set and one with only ComponentId2
        // set.
        var production = await CreatePedestalAsync(group, 1, Production, componentId2: Guid.NewGuid());
        await CreatePedestalAsync(group, 2, Production, componentId: Guid.NewGuid());
        var storage = await CreatePedestalAsync(group, 3, Storage, componentId: Guid.NewGuid());
        await CreatePedestalAsync(group, 4, Storage, componentId2: Guid.NewGuid());

        // Production keeps only the production pedestal without ComponentId, Storage only the
        // storage pedestal without ComponentId2, and no request type keeps all four.
        Assert.Equal(production, Assert.Single((await Pedestals.GetListAsync(new() { RequestType = PrefabricationYardPedestalRequestType.Production })).Items).Id);
        Assert.Equal(storage, Assert.Single((await Pedestals.GetListAsync(new() { RequestType = PrefabricationYardPedestalRequestType.Storage })).Items).Id);
        Assert.Equal(4, (await Pedestals.GetListAsync(new())).TotalCount);
        // The in-storage list returns pedestal 3, the storage pedestal whose ComponentId is set.
        Assert.Equal(storage, Assert.Single((await Pedestals.GetInStorageListAsync(new())).Items).Id);
    }

    [Fact]
    public async Task The_free_list_keeps_a_given_pedestal_in_use()
    {
        var group = (await CreateGroupAsync()).Id;
        // Created free first, yet the expected order below is inUse then free, matching Index 1
        // then 2.
        var free = await CreatePedestalAsync(group, 2, Production);
        var inUse = await CreatePedestalAsync(group, 1, Production, state: InUse);

        // Without an id only the free pedestal is listed; given the in-use pedestal's id, that one
        // is listed too.
        Assert.Equal(free, Assert.Single((await Pedestals.GetAllFreeListAsync(null)).Items).Id);
        Assert.Equal([inUse, free], (await Pedestals.GetAllFreeListAsync(inUse)).Items.Select(p => p.Id));
    }

    [Fact]
    public async Task The_production_list_filters_by_state_type_and_type_code()
    {
        var group = (await CreateGroupAsync()).Id;
        var beams = (await Types.CreateAsync(new() { Name = "Beams", Code = "BM" })).Id;
        var slabs = (await Types.CreateAsync(new() { Name = "Slabs", Code = "SL" })).Id;
        var beam = await CreatePedestalAsync(group, 1, Production, beams);
        var slab = await CreatePedestalAsync(group, 2, Production, slabs, InUse);
        // A storage pedestal of type Slabs checks that the production list leaves other kinds out.
        await CreatePedestalAsync(group, 3, Storage, slabs);

        Assert.Equal(slab, Assert.Single((await Pedestals.GetProductionListAsync(new() { State = InUse })).Items).Id);
        Assert.Equal(beam, Assert.Single((await Pedestals.GetProductionListAsync(new() { ProductionTypeId = beams })).Items).Id);
        Assert.Equal(slab, Assert.Single((await Pedestals.GetProductionListAsync(new() { ProductionTypeCode = "SL" })).Items).Id);
        // An unknown code does not narrow the list: both production pedestals come back, the
        // storage one still does not.
        Assert.Equal(2, (await Pedestals.GetProductionListAsync(new() { ProductionTypeCode = "none" })).Items.Count);
    }

    [Fact]
    public async Task Production_types_are_kept_and_listed_by_name()
    {
        var beams = await Types.CreateAsync(new() { Name = "Beams", Code = "BM" });
        var slabs = await Types.CreateAsync(new() { Name = "Slabs", Code = "SL" });
        await Types.UpdateAsync(beams.Id, new() { Name = "Girders", Code = "GD" });
        // With Slabs deleted and Walls having no code, the filter below finds only the renamed
        // Girders with its new code.
        await Types.DeleteAsync(slabs.Id);
        await Types.CreateAsync(new() { Name = "Walls" });

        var found = Assert.Single((await Types.GetListAsync(new() { Filter = "Gird" })).Items);
        Assert.Equal(("Girders", "GD"), (found.Name, found.Code));
    }

    [Fact]
    public async Task Storage_areas_carry_the_yard_name_and_their_outline_and_publish_each_change()
    {
        var yard = await Yards.CreateAsync(new() { Name = "North" });
        var id = (await Storages.CreateAsync(new() { YardId = yard.Id, PolygonData = [[0, 0], [10, 5]] })).Id;
        Assert.Equal([[0, 0], [10, 5]], (await Storages.GetAsync(id)).PolygonData!);

        await Storages.UpdateAsync(id, new() { YardId = yard.Id, PolygonData = [[1, 1]] });
        var listed = Assert.Single((await Storages.GetAllListAsync()).Items);
        Assert.Equal("North", listed.YardName);
        Assert.Equal([[1, 1]], listed.PolygonData!);
        await Storages.DeleteAsync(id);

        // The same singleton the handlers write to; each write waits on its handler, so indexes 0,
        // 1 and 2 follow create, update and delete.
        var events = Get<StorageEvents>();
        Assert.Equal([[0, 0], [10, 5]], Assert.IsType<EntityCreatedEto<StorageEto>>(events[0]).Entity.PolygonData!);
        Assert.Equal([[1, 1]], Assert.IsType<EntityUpdatedEto<StorageEto>>(events[1]).Entity.PolygonData!);
        Assert.Equal(id, Assert.IsType<EntityDeletedEto<StorageEto>>(events[2]).Entity.Id);
    }

    [Fact]
    public async Task A_write_whose_permission_is_not_granted_is_refused_and_reads_are_not_checked()
    {
        // Restarts with the storage create permission removed from the configuration.
        await StartAsync("PrefabricationYard.PrefabricationYardStorage.Create");
        await Assert.ThrowsAsync<AbpAuthorizationException>(() => Storages.CreateAsync(new()));
        // The list read still runs and finds nothing, since the refused create stored no row.
        Assert.Empty((await Storages.GetListAsync(new())).Items);
    }
}

[DependsOn(typeof(PrefabricationYardApplicationModule), typeof(PrefabricationYardEntityFrameworkCoreModule))]
public class TestModule : AbpModule
{
    public override void ConfigureServices(ServiceConfigurationContext context)
    {
        // One StorageEvents instance is registered under each of the three handler interfaces, so
        // the bus, which resolves handlers by event type, reaches the same list for every storage
        // event.
        context.Services.AddSingleton<StorageEvents>()
            .AddSingleton<IDistributedEventHandler<EntityCreatedEto<StorageEto>>>(p => p.GetRequiredService<StorageEvents>())
            .AddSingleton<IDistributedEventHandler<EntityUpdatedEto<StorageEto>>>(p => p.GetRequiredService<StorageEvents>())
            .AddSingleton<IDistributedEventHandler<EntityDeletedEto<StorageEto>>>(p => p.GetRequiredService<StorageEvents>());
    }
}

/// <summary>Records the storage events that reach this process.</summary>
public class StorageEvents : List<object>, IDistributedEventHandler<EntityCreatedEto<StorageEto>>,
    IDistributedEventHandler<EntityUpdatedEto<StorageEto>>, IDistributedEventHandler<EntityDeletedEto<StorageEto>>
{
    /// <summary>
    /// Add runs on the thread pool, but the bus awaits the returned task, so the event is in the
    /// list before the publishing write completes.
    /// </summary>
    public Task HandleEventAsync(EntityCreatedEto<StorageEto> eventData) => Task.Run(() => Add(eventData));
    public Task HandleEventAsync(EntityUpdatedEto<StorageEto> eventData) => Task.Run(() => Add(eventData));
    public Task HandleEventAsync(EntityDeletedEto<StorageEto> eventData) => Task.Run(() => Add(eventData));
}
