/*
 * Defines one directory service synchronization: controller, organization, included and excluded
 * OUs, filters, identification, field mappings, schedule and advanced options. Only the two
 * helpers carry logic, and both read FieldMapping.
 */
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.Core.TaskScheduler;
using Pelbefen.Domain.Entities.DataSources;
using Pelbefen.Domain.Entities.Organizations;
using System.Linq.Expressions;

namespace Pelbefen.Domain.Entities.Synchronization
{
    public class DirectoryServiceSynchronizationConfiguration : BaseModel
    {
        public string Name { get; set; }

        public DomainController DomainController { get; set; }
        public Guid DomainControllerId { get; set; }

        public Guid OrganizationId { get; set; }
        public Organization Organization { get; set; }

        public List<string> IncludedOUs { get; set; }
        public List<string> ExcludedOUs { get; set; }
        public DirectoryServiceObjectFilters? ObjectFilters { get; set; }
        public DirectoryServiceObjectsSynchronize? ObjectsSynchronize { get; set; }
        public DirectoryServiceObjectsIdentification? ObjectsIdentification { get; set; }

        public TaskSchedulerDefinition TaskSchedulerDefinition { get; set; }
        public Guid? TaskSchedulerDefinitionId { get; set; }

        public List<DirectoryServiceFieldMapping>? FieldMapping { get; set; }

        public DirectoryServiceAdvancedOptions AdvancedOptions { get; set; }


        #region Helpers

        /// <summary>
        /// False both for a null list and for an empty one.
        /// </summary>
        public bool HasFieldMappings()
        { 
            return FieldMapping != null && FieldMapping.Any();
        }
        /// <summary>
        /// Keeps mappings whose DomainField starts with prefix, compared case-sensitively under the
        /// current culture: prefix "Ab" keeps "AbC", drops "abC", and "" keeps all. A null list or
        /// DomainField throws, so check HasFieldMappings first.
        /// </summary>
        public List<DirectoryServiceFieldMapping> GetFieldMappings(string prefix)
        { 
            return FieldMapping.Where(f=> f.DomainField.StartsWith(prefix)).ToList();
        }

        #endregion
    }
}
