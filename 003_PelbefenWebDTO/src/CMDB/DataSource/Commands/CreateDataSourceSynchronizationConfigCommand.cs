using Pelbefen.Web.DTO.Common.Commands;
using System;

namespace Pelbefen.Web.DTO.CMDB.DataSource.Commands
{
    /// <summary>
    /// CreateDataSourceSynchronizationConfigCommand
    /// </summary>
    public class CreateDataSourceSynchronizationConfigCommand : CreateCommand
    {
        #region ===== Properties =================================================================
        /// <summary>
        /// Name
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Sources
        /// </summary>
        public DataSourcesDto Sources { get; set; }

        /// <summary>
        /// SourceType - Active Directory / Assets / Users etc.
        /// </summary>
        public int SourceType { get; set; }

        /// <summary>
        /// SourceObjectType - Active Directory - Computer / User / Internal - Computer etc.
        /// </summary>
        public int SourceObjectType { get; set; }

        /// <summary>
        /// DestinationObjectTypeId - object type id in destination database
        /// </summary>
        public Guid? DestinationObjectTypeId { get; set; }

        /// <summary>
        /// DestinationBusinessObject - workstation or object in configuration item
        /// </summary>
        public int DestinationBusinessObject { get; set; }

        /// <summary>
        /// ObjectsIdentification
        /// </summary>
        public DataSourceObjectsIdentificationDto ObjectsIdentification { get; set; }

        /// <summary>
        /// FieldMapping
        /// </summary>
        public DataSourceFieldMappingDto FieldMapping { get; set; }

        /// <summary>
        /// AttributeRelationMapping
        /// </summary>
        public DataSourceAttributeRelationCIMappingDto AttributeRelationMapping { get; set; }

        /// <summary>
        /// SynchronizationOptions - Unique options based on every possible DataSource, Configurable in future
        /// </summary>
        public DataSourceSyncOptionsDto? SynchronizationOptions { get; set; }

        /// <summary>
        /// Description
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// IsActive
        /// </summary>
        public bool IsActive { get; set; }

        /// <summary>
        /// Module - ConfigurationItemModule vs. AgentInventoryModule
        /// </summary>
        public int Module { get; set; }

        /// <summary>
        /// TaskSchedulerDefinitionId
        /// </summary>
        public Guid? TaskSchedulerDefinitionId { get; set; }

        #endregion ===========================================================================(Properties)
    }
}
