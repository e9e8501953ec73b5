/*
 * Empty ABP module; the EF Core module depends on it.
 */
using Volo.Abp.Modularity;

namespace Zalvotia.Ics.PrefabricationYard;

public class PrefabricationYardDomainModule : AbpModule
{
}
