/*
 * Wraps a list of relation-to-CI attribute pairs; the list starts null.
 */
using System.Collections.Generic;

namespace Pelbefen.Domain.Entities.Synchronization.DataSource
{
    public class DataSourceAttributeRelationCIMapping
    {
        public List<DataSourceAttributeRelationCIPair> Mappings { get; set; }
    }
}
