/*
 * Configuration for synchronizing objects from an external source into a business object. It
 * records where to read (Sources, SourceType, SourceObjectType), where to write
 * (DestinationObjectTypeId, DestinationBusinessObject), and how (FieldMapping,
 * CustomAttributeMapping, SynchronizationOptions, all required strings). IsActive is an on-off
 * flag, and an optional TaskSchedulerDefinition can be attached through TaskSchedulerDefinitionId.
 */
using LinqToDB.Mapping;
using Pelbefen.DataAccess.Entities.ModelPartials;
using Pelbefen.Shared;
using System;
using System.ComponentModel.DataAnnotations.Schema;
using Pelbefen.DataAccess.Entities.Models.TaskScheduler;

namespace Pelbefen.DataAccess.Entities.Models
{
    public class DataSourceSynchronizationConfigEF : HorizonEntityBase
    {
        public string Name { get; set; }

        public string Sources { get; set; }
        public int SourceType { get; set; }
        public int SourceObjectType { get; set; }

        public Guid? DestinationObjectTypeId { get; set; }
        public int DestinationBusinessObject { get; set; }

        public string? ObjectsIdentification { get; set; }
        public string FieldMapping { get; set; }

        public string CustomAttributeMapping { get; set; }

        public string SynchronizationOptions { get; set; }
        public string? Description { get; set; }

        public bool IsActive { get; set; }
        public int Module { get; set; }

        public Guid? TaskSchedulerDefinitionId { get; set; }
        public TaskSchedulerDefinitionEF? TaskSchedulerDefinition { get; set; }

    }
}
