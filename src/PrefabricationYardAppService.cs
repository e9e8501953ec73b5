/*
 * Base for the yard's application services: sets localization to the yard resource and object
 * mapping to this module's AutoMapper context.
 */
using Zalvotia.Ics.PrefabricationYard.Localization;
using Volo.Abp.Application.Services;

namespace Zalvotia.Ics.PrefabricationYard;

public abstract class PrefabricationYardAppService : ApplicationService
{
    protected PrefabricationYardAppService()
    {
        LocalizationResource = typeof(PrefabricationYardResource);
        ObjectMapperContext = typeof(PrefabricationYardApplicationModule);
    }
}
