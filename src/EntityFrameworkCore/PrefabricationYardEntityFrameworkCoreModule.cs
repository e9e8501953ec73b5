/*
 * Registers PrefabricationYardDbContext on SQLite with the Default connection string, and at
 * application start creates the database from the current model.
 */
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Volo.Abp;
using Volo.Abp.Modularity;

namespace Zalvotia.Ics.PrefabricationYard.EntityFrameworkCore;

/// <summary>
/// Stores the yard entities in SQLite, from the connection string Default; the schema is created at start.
/// </summary>
[DependsOn(typeof(PrefabricationYardDomainModule))]
public class PrefabricationYardEntityFrameworkCoreModule : AbpModule
{
    public override void ConfigureServices(ServiceConfigurationContext context)
    {
        var connectionString = context.Configuration.GetConnectionString("Default");
        context.Services.AddDbContext<PrefabricationYardDbContext>(options => options.UseSqlite(connectionString));
    }

    public override async Task OnApplicationInitializationAsync(ApplicationInitializationContext context)
    {
        using var scope = context.ServiceProvider.CreateScope();
        // EnsureCreated leaves an existing database untouched, so entities or properties added
        // later get no tables or columns there; the scope disposes the scoped context afterwards.
        await scope.ServiceProvider.GetRequiredService<PrefabricationYardDbContext>().Database.EnsureCreatedAsync();
    }
}
