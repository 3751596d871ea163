/*
 * Describes a stored synchronization configuration: the settings the create and update commands
 * carry, plus its Id and the related domain controller, organization and task scheduler definition
 * objects beside their ids. It also holds IncludedOUsAutoCheckChildren at top level, which the
 * commands carry only inside AdvancedOptions.
 */
namespace Pelbefen.Web.DTO.Settings.ActiveDirectorySynchronizationConfiguration
{
    using System;
    using System.Collections.Generic;

    using Pelbefen.Web.DTO.Common;
    using Pelbefen.Web.DTO.Core.Organization;
    using Pelbefen.Web.DTO.Core.TaskSchedulerDefinition;
    using Pelbefen.Web.DTO.Settings.DomainController;

    public class DirectoryServiceSynchronizationConfigurationDto : BaseDto
    {
        public Guid Id { get; set; }
        public string Name { get; set; }

        /// <summary>
        /// Each object and its id, such as DomainController and DomainControllerId, are separate
        /// settable properties, and nothing here keeps them in step.
        /// </summary>
        public DomainControllerDto DomainController { get; set; }
        public Guid DomainControllerId { get; set; }

        public Guid OrganizationId { get; set; }
        public OrganizationDto Organization { get; set; }

        public List<string> IncludedOUs { get; set; }
        public List<string> ExcludedOUs { get; set; }
        public bool IncludedOUsAutoCheckChildren { get; set; }

        public DirectoryServiceObjectFiltersDto ObjectFilters { get; set; }
        public DirectoryServiceObjectsSynchronizeDto ObjectsSynchronize { get; set; }
        public DirectoryServiceObjectsIdentificationDto ObjectsIdentification { get; set; }

        public TaskSchedulerDefinitionDto TaskSchedulerDefinition { get; set; }
        public Guid? TaskSchedulerDefinitionId { get; set; }

        public List<DirectoryServiceFieldMappingDto> FieldMapping { get; set; }

        public DirectoryServiceAdvancedOptionsDto AdvancedOptions { get; set; }
    }
}
