namespace Dalrovik.Guts.Beast
{
    /// <summary>
    /// Base of every Beast service. A concrete service type declares a public static Id(), which
    /// Beast.GetService reads by reflection to find the service in the registry.
    /// </summary>
    public abstract class Service
    {
    }
}
