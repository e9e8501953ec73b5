/*
 * Registers the application layer: wires AutoMapper for this module, adds the yard profile with a
 * resolved JSON serializer, and turns on distributed entity events for storage entities.
 */
using Zalvotia.Ics.PrefabricationYard.Storages;
using Zalvotia.Ics.PrefabricationYard.Storages.Etos;
using Microsoft.Extensions.DependencyInjection;
using Volo.Abp.Application;
using Volo.Abp.AutoMapper;
using Volo.Abp.Domain.Entities.Events.Distributed;
using Volo.Abp.Json;
using Volo.Abp.Modularity;

namespace Zalvotia.Ics.PrefabricationYard;

[DependsOn(
    typeof(PrefabricationYardDomainModule),
    typeof(PrefabricationYardApplicationContractsModule),
    typeof(AbpDddApplicationModule),
    typeof(AbpAutoMapperModule)
)]
public class PrefabricationYardApplicationModule : AbpModule
{
    public override void ConfigureServices(ServiceConfigurationContext context)
    {
        context.Services.AddAutoMapperObjectMapper<PrefabricationYardApplicationModule>();
        Configure<AbpAutoMapperOptions>(options =>
        {
            // The profile's constructor needs IJsonSerializer, so it is created inside a
            // configurator that can resolve the serializer from the service provider.
            options.Configurators.Add(autoContext =>
            {
                var jsonSerializer = autoContext.ServiceProvider.GetRequiredService<IJsonSerializer>();
                autoContext.MapperConfiguration.AddProfile(new PrefabricationYardApplicationAutoMapperProfile(jsonSerializer));
            });
        });

        Configure<AbpDistributedEntityEventOptions>(options =>
        {
            // Storage entity changes publish distributed events automatically, carrying the
            // storage event object produced by the profile's mapping.
            options.AutoEventSelectors.Add<PrefabricationYardStorage>();
            options.EtoMappings.Add<PrefabricationYardStorage, PrefabricationYardStorageEto>();
        });
    }
}
