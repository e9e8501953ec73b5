// Stand-in for Volo.Abp.Authorization (not served here). Sign-in and permission management are not rebuilt: the
// granted permissions are the configuration's Permissions:Granted list.
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.Extensions.Configuration;
using Volo.Abp.DependencyInjection;
using Volo.Abp.ExceptionHandling;

namespace Volo.Abp.Authorization
{
    public class AbpAuthorizationException(string message) : AbpException(message), IHasHttpStatusCode
    {
        public int HttpStatusCode => 403;
    }
}

namespace Volo.Abp.Authorization.Permissions
{
    public interface IPermissionDefinitionProvider
    {
        void Define(IPermissionDefinitionContext context);
    }

    public abstract class PermissionDefinitionProvider : IPermissionDefinitionProvider, ITransientDependency
    {
        public abstract void Define(IPermissionDefinitionContext context);
    }

    public interface IPermissionDefinitionContext
    {
        PermissionGroupDefinition AddGroup(string name);
    }

    public class PermissionGroupDefinition(ISet<string> definedNames)
    {
        public PermissionDefinition AddPermission(string name)
        {
            // A repeated name is silently absorbed by the set here, where ABP throws on a
            // duplicate permission name.
            definedNames.Add(name);
            return new PermissionDefinition(definedNames);
        }
    }

    public class PermissionDefinition(ISet<string> definedNames)
    {
        public PermissionDefinition AddChild(string name)
        {
            definedNames.Add(name);
            return new PermissionDefinition(definedNames);
        }
    }

    public class PermissionChecker(IEnumerable<IPermissionDefinitionProvider> providers, IConfiguration configuration)
        : IPermissionDefinitionContext, ITransientDependency
    {
        private readonly HashSet<string> _definedNames = new();

        /// <summary>
        /// The group name is dropped here; ABP keeps groups and rejects a second group of the same
        /// name.
        /// </summary>
        public PermissionGroupDefinition AddGroup(string name) => new(_definedNames);

        /// <summary>Refuses a name that no provider defines, and a defined one that is not granted.</summary>
        public Task CheckAsync(string name)
        {
            foreach (var provider in providers)
            {
                provider.Define(this);
            }
            if (!_definedNames.Contains(name))
            {
                throw new AbpException($"Permission {name} is not defined.");
            }
            if (configuration.GetSection("Permissions:Granted").GetChildren().All(granted => granted.Value != name))
            {
                throw new AbpAuthorizationException($"Permission {name} is not granted.");
            }
            return Task.CompletedTask;
        }
    }
}
