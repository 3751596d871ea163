/*
 * Wraps the list of data source definitions; the list starts null.
 */
using System.Collections.Generic;

namespace Pelbefen.Domain.Entities.Synchronization.DataSource
{
    public class DataSources
    {
        public List<DataSourceDefinition> SourceList { get; set; }
    }
}
