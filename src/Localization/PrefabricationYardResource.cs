/*
 * Empty marker class; it holds no texts itself.
 */
namespace Zalvotia.Ics.PrefabricationYard.Localization;

public class PrefabricationYardResource
{
}
