namespace Zalvotia.Ics.PrefabricationYard.Enums;

/// <summary>All comes first, so an omitted request type adds no type filter.</summary>
public enum PrefabricationYardPedestalRequestType
{
    All,
    Production,
    Storage
}
