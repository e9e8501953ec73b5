/*
 * Declares the PrefabricationYard group with, for each of six entities, a parent permission
 * PrefabricationYard.{entity} and Create, Update and Delete children: 24 names, such as
 * PrefabricationYard.PrefabricationYardStorage.Delete. No permission is defined for reading.
 */
using Volo.Abp.Authorization.Permissions;

namespace Zalvotia.Ics.PrefabricationYard.Permissions;

/// <summary>
/// Defines the permissions that the application services check on create, update and delete.
/// </summary>
public class PrefabricationYardPermissionDefinitionProvider : PermissionDefinitionProvider
{
    public override void Define(IPermissionDefinitionContext context)
    {
        var group = context.AddGroup("PrefabricationYard");
        foreach (var entity in new[]
                 {
                     "PrefabricationYardInfo", "PrefabricationYardPedestal", "PrefabricationYardPedestalArea",
                     "PrefabricationYardPedestalGroup", "PrefabricationYardProductionType", "PrefabricationYardStorage"
                 })
        {
            var permission = group.AddPermission($"PrefabricationYard.{entity}");
            permission.AddChild($"PrefabricationYard.{entity}.Create");
            permission.AddChild($"PrefabricationYard.{entity}.Update");
            permission.AddChild($"PrefabricationYard.{entity}.Delete");
        }
    }
}
