/*
 * Wraps the list of attribute pairs; the list starts null.
 */
using System.Collections.Generic;

namespace Pelbefen.Domain.Entities.Synchronization.DataSource
{
    public class DataSourceFieldMapping
    {
        public List<DataSourceAttributePair> Mappings { get; set; }
    }
}
