/*
 * Builds the web host, registers the host module's whole dependency tree, initializes it on the
 * built provider (which creates the database schema), maps the application assembly's remote
 * services to HTTP routes, then runs.
 */
using Volo.Abp.AspNetCore.Mvc;
using Volo.Abp.Modularity;
using Zalvotia.Ics.PrefabricationYard;
using Zalvotia.Ics.PrefabricationYard.EntityFrameworkCore;

var builder = WebApplication.CreateBuilder(args);
var application = await builder.Services.AddApplicationAsync<PrefabricationYardHostModule>();
var app = builder.Build();
await application.InitializeAsync(app.Services);
app.MapApplicationServices(typeof(PrefabricationYardApplicationModule).Assembly);
await app.RunAsync();

[DependsOn(
    typeof(PrefabricationYardApplicationModule),
    typeof(PrefabricationYardEntityFrameworkCoreModule)
)]
public class PrefabricationYardHostModule : AbpModule
{
}
