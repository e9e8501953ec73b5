// Stand-in for Volo.Abp.Ddd.Application (not served here): its module, so the stand-in's services are registered.
using Volo.Abp.Modularity;

namespace Volo.Abp.Application;

public class AbpDddApplicationModule : AbpModule
{
}
