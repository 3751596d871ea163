/*
 * Base for the device wrappers, adding descriptive getters shared by its subclasses.
 */
using Microsoft.Management.Infrastructure;
using Pelbefen.DevicesDiscovery.WMI.Discovery;
using Pelbefen.DevicesDiscovery.WMI.Infrastructure;

using System;

namespace Pelbefen.DevicesDiscovery.WMI
{
    public class WmiObject : WmiBaseObject, IWMIElement
    {
        public WmiObject() { }

        /// <summary>
        /// QueryInstances uses this constructor only when building a WmiObject itself. Constructors
        /// are not inherited, so subclasses go through the parameterless one and then Initialize.
        /// </summary>
        public WmiObject(CimInstance instance) => Initialize(instance);

        public string Caption => Property<string>();

        public string Description => Property<string>();

        public DateTime InstallDate => Property<DateTime>();

        public string Name => Property<string>();

        public string Status => Property<string>();
    }
}
