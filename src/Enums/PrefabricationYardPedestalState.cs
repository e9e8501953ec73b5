/*
 * Pedestal occupancy; Free is 0, so an unset state reads as Free.
 */
namespace Zalvotia.Ics.PrefabricationYard.Enums;

public enum PrefabricationYardPedestalState
{
    Free,
    InUse
}
