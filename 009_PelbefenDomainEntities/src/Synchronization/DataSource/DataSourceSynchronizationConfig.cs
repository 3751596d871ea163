/*
 * Stores one named data source synchronization job: its sources, identification, field and
 * relation mappings, options, an active flag and an optional task scheduler Id.
 */
using Pelbefen.Domain.Entities.Common;
using System;

namespace Pelbefen.Domain.Entities.Synchronization.DataSource
{
    public class DataSourceSynchronizationConfig : BaseModel
    {
        public string Name { get; set; }
        public DataSources? Sources { get; set; }
        /// <summary>
        /// SourceType, SourceObjectType, DestinationBusinessObject and Module are plain ints, so
        /// this class puts no limit on their values.
        /// </summary>
        public int SourceType { get; set; }
        public int SourceObjectType { get; set; }
        public Guid? DestinationObjectTypeId { get; set; }
        public int DestinationBusinessObject { get; set; }
        public DataSourceObjectsIdentification? ObjectsIdentification { get; set; }
        public DataSourceFieldMapping? FieldMapping { get; set; }
        public DataSourceAttributeRelationCIMapping? AttributeRelationMapping { get; set; }
        public DataSourceSyncOptions? SynchronizationOptions { get; set; }
        public string? Description { get; set; }
        public bool IsActive { get; set; }
        public int Module { get; set; }
        public Guid? TaskSchedulerDefinitionId { get; set; }
    }
}
