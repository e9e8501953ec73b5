/*
 * A pedestal's use; Production is 0, so an unset type reads as Production.
 */
namespace Zalvotia.Ics.PrefabricationYard.Enums;

public enum PrefabricationYardPedestalType
{
    Production,
    Storage
}
