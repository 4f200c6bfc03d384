/*
 * Holds one ResourceManager that finds resources by this class's type.
 */
using System.Resources;

namespace JalveVex.Properties
{
    internal static class Resources
    {
        internal static ResourceManager ResourceManager { get; } = new ResourceManager(typeof(Resources));
    }
}
