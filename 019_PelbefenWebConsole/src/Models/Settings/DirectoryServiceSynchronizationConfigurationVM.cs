/*
 * View model for editing a directory-service synchronization configuration: name, domain
 * controller, organization scope, included and excluded OUs, object filters, field mapping,
 * schedule and advanced options. The constructor starts every list empty and every nested options
 * object non-null, and builds two dropdowns from enums. GetUpdateCommand and GetCreateCommand
 * first map the whole model with AutoMapper. They then replace AdvancedOptions.OUListUserRoles
 * with the list from GetAdvancedOptions_OUListUserRoles, which turns the per-OU role rows into
 * DTOs. GetIncludedOUsVM turns the stored distinguished-name strings into tree nodes for display.
 */
using AutoMapper;
using Microsoft.AspNetCore.Mvc.Rendering;
using Pelbefen.Web.Console.Models.CMDB.DataSource.ActiveDirectory;
using Pelbefen.Web.Console.Models.Core.TaskSchedulerDefinition;
using Pelbefen.Web.Console.Models.Settings.DataSourceDefinitions;
using Pelbefen.Web.Console.Models.Settings.DirectoryService;
using Pelbefen.Web.DTO.Settings.ActiveDirectorySynchronizationConfiguration;
using Pelbefen.Web.DTO.Settings.ActiveDirectorySynchronizationConfiguration.Commands;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.Settings
{
    public class DirectoryServiceSynchronizationConfigurationVM
    {
        /// <summary>
        /// A freshly constructed instance has no null lists or option objects, so GetIncludedOUsVM
        /// and GetCreateCommand can read them without null checks.
        /// </summary>
        public DirectoryServiceSynchronizationConfigurationVM()
        {
            IncludedOUs = new List<string>();
            ExcludedOUs = new List<string>();
            FieldMapping = new List<DirectoryServiceFieldMappingVM>();
            ObjectFilters = new DirectoryServiceObjectFiltersVM();
            ObjectsSynchronize = new DirectoryServiceObjectsSynchronizeVM();
            ObjectsIdentification = new DirectoryServiceObjectsIdentificationVM();
            AdvancedOptions = new DirectoryServiceAdvancedOptionsVM();

            // Each enum member becomes an item whose text is the member's name and whose value is
            // its underlying integer as a string: a member with value 2 posts "2". The SelectList
            // is then told to read the items' Value and Text properties.
            AvalaibleDataTypes = new SelectList(Enum.GetValues(typeof(Pelbefen.Shared.DirectoryService.DirectoryServiceDataType)).Cast<Pelbefen.Shared.DirectoryService.DirectoryServiceDataType>().Select((x) => new SelectListItem(x.ToString(), ((int)x).ToString())), dataValueField: "Value", dataTextField: "Text");

            // Built the same way as AvalaibleDataTypes, from the object-type enum.
            AvalaibleObjectTypes = new SelectList(Enum.GetValues(typeof(Pelbefen.Shared.DirectoryService.DirectoryServiceObjectType)).Cast<Pelbefen.Shared.DirectoryService.DirectoryServiceObjectType>().Select((x) => new SelectListItem(x.ToString(), ((int)x).ToString())), dataValueField: "Value", dataTextField: "Text");
        }


        public Guid? Id { get; set; }


        [Display(Name = "Name")]
        [Required]
        public string Name { get; set; }


        /// <summary>
        /// Domain controller definiction
        /// </summary>
        [Display(Name = "Domain controller")]
        public DomainControllerVM DomainController { get; set; }


        [Required]
        public Guid DomainControllerId { get; set; }


        /// <summary>
        /// Organization Id scope of synchronization
        /// </summary>
        [Required]
        [Display(Name = "OrganizationId")]
        public Guid OrganizationId { get; set; }


        /// <summary>
        /// Which OU to include
        /// </summary>
        [Display(Name = "Included ous")]
        public List<string> IncludedOUs { get; set; }


        /// <summary>
        /// Pairs each stored DN with a display name taken from the value of the first component of
        /// its leftmost RDN, so "OU=Sales,DC=example,DC=com" becomes a node named "Sales". An empty
        /// IncludedOUs gives an empty list.
        /// </summary>
        public List<DirectoryNodeVM> GetIncludedOUsVM()
        {
            return
                IncludedOUs.Select(x => new DirectoryNodeVM
                {
                    DistinguishedName = x,
                    Value = new DirectoryObjectVM { Name = new CPI.DirectoryServices.DN(x).RDNs.First().Components[0].ComponentValue }
                }).ToList();
        }


        /// <summary>
        /// Which OU to exclude
        /// </summary>
        [Display(Name = "Excluded ous")]
        public List<string> ExcludedOUs { get; set; }


        /// <summary>
        /// For exclude object in Synchronize
        /// </summary>
        public DirectoryServiceObjectFiltersVM ObjectFilters { get; set; }


        /// <summary>
        /// For filter sync Object
        /// </summary>
        public DirectoryServiceObjectsSynchronizeVM ObjectsSynchronize { get; set; }


        /// <summary>
        /// For identification Object
        /// </summary>
        public DirectoryServiceObjectsIdentificationVM ObjectsIdentification { get; set; }


        /// <summary>
        /// Task scheduler definition
        /// </summary>
        [Display(Name = "Task scheduler definition")]
        public TaskSchedulerDefinitionVM TaskSchedulerDefinition { get; set; }


        /// <summary>
        /// Task scheduler definition
        /// </summary>
        [Display(Name = "Task scheduler definition")]
        public Guid? TaskSchedulerDefinitionId { get; set; }


        /// <summary>
        /// Definition transformation ActiveDirectoryObject fields to Pelbefen Issue fields
        /// </summary>
        [Display(Name = "Field mapping")]
        public List<DirectoryServiceFieldMappingVM> FieldMapping { get; set; }


        /// <summary>
        /// Advanced options
        /// </summary>
        public DirectoryServiceAdvancedOptionsVM AdvancedOptions { get; set; }


        /// <summary>
        /// These have no setter, so they only ever hold the lists built in the constructor.
        /// </summary>
        public SelectList AvalaibleDataTypes { get; }
        public SelectList AvalaibleObjectTypes { get; }


        /// <summary>
        /// If AdvancedOptions or its OUsUserRole is null, returns the mapped command untouched.
        /// Otherwise it replaces the mapped role list with the one built from the OU rows.
        /// </summary>
        public UpdateActiveDirectorySynchronizationConfigurationCommand GetUpdateCommand(IMapper mapper)
        {
            UpdateActiveDirectorySynchronizationConfigurationCommand command = new();

            command = mapper.Map<UpdateActiveDirectorySynchronizationConfigurationCommand>(this);
            
            // The null-conditional makes a null AdvancedOptions take this early return too.
            if (AdvancedOptions?.OUsUserRole == null)
            {
                return command;
            }
            
            // The mapper may leave AdvancedOptions null; creating it here keeps the assignment
            // below from throwing.
            if(command.AdvancedOptions == null)
            {
                command.AdvancedOptions = new DirectoryServiceAdvancedOptionsDto();
            }

            // Replaces whatever the mapper put into OUListUserRoles.
            command.AdvancedOptions.OUListUserRoles = GetAdvancedOptions_OUListUserRoles();

            return command;
        }

        /// <summary>
        /// Same flow as GetUpdateCommand, except that AdvancedOptions is dereferenced without a
        /// null check. It therefore relies on AdvancedOptions being non-null, as the constructor
        /// leaves it.
        /// </summary>
        public CreateActiveDirectorySynchronizationConfigurationCommand GetCreateCommand(IMapper mapper)
        {

            CreateActiveDirectorySynchronizationConfigurationCommand command = new();

            command = mapper.Map<CreateActiveDirectorySynchronizationConfigurationCommand>(this);
            
            if (AdvancedOptions.OUsUserRole != null)
            {
                if (command.AdvancedOptions == null)
                {
                    command.AdvancedOptions = new DirectoryServiceAdvancedOptionsDto();
                }

                command.AdvancedOptions.OUListUserRoles = GetAdvancedOptions_OUListUserRoles();
            }

            return command;
        }


        /// <summary>
        /// Builds one DTO per row that has a non-blank UserRoleId, each carrying a single-OU list.
        /// For example, rows (OU A, role id), (OU B, blank) give one DTO for OU A. A non-blank id
        /// that is not a GUID string makes new Guid throw FormatException. Returns an empty list,
        /// never null.
        /// </summary>
        public List<DirectoryServiceOUListUserRoleDto> GetAdvancedOptions_OUListUserRoles()
        {
            List<DirectoryServiceOUListUserRoleDto> result = new List<DirectoryServiceOUListUserRoleDto>();

            if (AdvancedOptions == null || AdvancedOptions.OUsUserRole == null)
            {
                return result;
            }

            AdvancedOptions.OUsUserRole.ForEach(x =>
            {
                if (string.IsNullOrWhiteSpace(x.UserRoleId))
                {
                    // This return leaves only the lambda, so the row is skipped and the loop
                    // continues.
                    return;
                }

                result.Add(new DirectoryServiceOUListUserRoleDto
                {
                   OUs = new List<string> { x.OuId },
                   RoleId = new Guid(x.UserRoleId)
                });
            });

            return result;
        }
    }


}
