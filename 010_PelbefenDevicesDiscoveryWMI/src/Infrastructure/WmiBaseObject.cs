/*
 * Holds one CIM instance and reads its properties by name, giving default(T) for null values.
 */
using Microsoft.Management.Infrastructure;

using System.Runtime.CompilerServices;

namespace Pelbefen.DevicesDiscovery.WMI.Infrastructure
{
    public class WmiBaseObject
    {
        private CimInstance? instance;

        public void Initialize(CimInstance instance)
        {
            this.instance = instance;
        }

        /// <summary>
        /// Initialize must run first; the calling member's name becomes the lookup key.
        /// </summary>
        public T Property<T>([CallerMemberName] string? name = default) => (T)(instance!.CimInstanceProperties[name]?.Value ?? default(T))!;
    }
}
