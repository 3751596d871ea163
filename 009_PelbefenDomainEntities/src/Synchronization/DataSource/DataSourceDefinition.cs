/*
 * Identifies one data source by a nullable Guid and nothing else.
 */
using System;

namespace Pelbefen.Domain.Entities.Synchronization.DataSource
{
    public class DataSourceDefinition
    {
        public Guid? Id { get; set; }
    }
}
