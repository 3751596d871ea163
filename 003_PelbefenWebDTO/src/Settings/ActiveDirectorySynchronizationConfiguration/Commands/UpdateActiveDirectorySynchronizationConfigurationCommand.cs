/*
 * Carries the new state of an existing synchronization configuration, with the same fields as the
 * create command on top of UpdateCommand. IncludedOUsAutoCheckChildren travels only inside
 * AdvancedOptions here, while the stored configuration DTO also holds it at top level.
 */
namespace Pelbefen.Web.DTO.Settings.ActiveDirectorySynchronizationConfiguration.Commands
{
    using System;
    using System.Collections.Generic;

    using Pelbefen.Shared;
    using Pelbefen.Web.DTO.Common.Commands;

    [SanitizeIgnore]
    public class UpdateActiveDirectorySynchronizationConfigurationCommand : UpdateCommand
    {
        public string Name { get; set; }
        public Guid DomainControllerId { get; set; }

        public Guid OrganizationId { get; set; }
        public List<string> IncludedOUs { get; set; }
        public List<string> ExcludedOUs { get; set; }
        public DirectoryServiceObjectFiltersDto ObjectFilters { get; set; }
        public DirectoryServiceObjectsSynchronizeDto ObjectsSynchronize { get; set; }
        public DirectoryServiceObjectsIdentificationDto ObjectsIdentification { get; set; }

        public Guid? TaskSchedulerDefinitionId { get; set; }

        public List<DirectoryServiceFieldMappingDto> FieldMapping { get; set; }
        public DirectoryServiceAdvancedOptionsDto AdvancedOptions { get; set; }
    }
}
