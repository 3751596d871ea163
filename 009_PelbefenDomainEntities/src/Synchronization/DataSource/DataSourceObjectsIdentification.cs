/*
 * Holds identification attribute pairs and a three-state NoIdentification flag whose null means
 * unset.
 */
using System.Collections.Generic;

namespace Pelbefen.Domain.Entities.Synchronization.DataSource
{
    public class DataSourceObjectsIdentification
    {
        public List<DataSourceAttributePair > IdentificationAttributes { get; set; }
        public bool? NoIdentification { get; set; }
    }
}
