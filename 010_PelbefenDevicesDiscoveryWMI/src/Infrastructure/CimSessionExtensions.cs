using Microsoft.Management.Infrastructure;

using System.Collections.Generic;

namespace Pelbefen.DevicesDiscovery.WMI.Infrastructure
{
    public static class CimSessionExtensions
    {
        /// <summary>
        /// Constructs a new WQL query, sends it to the Common Information Model (CIM) session and returns the results.
        /// </summary>
        public static IEnumerable<T> QueryInstances<T>(this CimSession session, string query) where T : WmiBaseObject
        {
            // The query always reads from the root\cimv2 namespace, so classes outside it cannot
            // be reached through this method.
            var results = session.QueryInstances(@"root\cimv2", "WQL", $"SELECT * FROM  {query}");
            foreach (var r in results)
            {
                // Each result gets a fresh wrapper; nothing is read until a property is accessed,
                // and results are yielded lazily as enumeration proceeds.
                var i = typeof(T).GetConstructor([typeof(CimInstance)]) is null ? Activator.CreateInstance<T>() : (T)Activator.CreateInstance(typeof(T), r)!;
                i.Initialize(r);
                yield return i;
            }
        }
    }
}
