/*
 * Settings for one directory synchronization job. They hold a required domain controller and
 * target organization, the OUs to include or exclude, object filters, which objects to synchronize
 * and how they are identified, a required FieldMapping string and optional AdvancedOptions. A
 * TaskSchedulerDefinition may be linked through the nullable TaskSchedulerDefinitionId.
 */
using LinqToDB.Mapping;
using Pelbefen.Shared;
using System;
using System.ComponentModel.DataAnnotations.Schema;
using Pelbefen.DataAccess.Entities.Models.TaskScheduler;

namespace Pelbefen.DataAccess.Entities.Models
{
    public class DirectoryServiceSynchronizationConfigurationEF : HorizonEntityBase
    {
        public string Name { get; set; }
        public virtual DomainControllerEF DomainController { get; set; }
        public Guid DomainControllerId { get; set; }
        public Guid OrganizationId { get; set; }
        public virtual OrganizationEF Organization { get; set; }
        public string? IncludedOUs { get; set; }
        public string? ExcludedOUs { get; set; }
        public string? ObjectFilters { get; set; }
        public string? ObjectsSynchronize { get; set; }
        public string? ObjectsIdentification { get; set; }
        public TaskSchedulerDefinitionEF TaskSchedulerDefinition { get; set; }
        public Guid? TaskSchedulerDefinitionId { get; set; }

        public string FieldMapping { get; set; }

        public string? AdvancedOptions { get; set; }
    }
}
