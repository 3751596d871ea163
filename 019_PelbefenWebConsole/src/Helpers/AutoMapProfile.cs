/*
 * Registers AutoMapper type maps that turn data-transfer objects from the Web.DTO layer into
 * console view models, and view models into create and update command objects. The constructor
 * first calls three Map… methods of this partial class, then declares the core maps inline:
 * persons, organizations, structures, audit, user identities, logins, user condition definitions
 * and an Active Directory node map. It then calls the remaining Map… groups. None of these calls
 * converts anything; AutoMapper reads them when a MapperConfiguration is built from this profile,
 * and each later Map call looks up the map for the exact source and destination pair it names.
 */
using AutoMapper;
using Dates.Recurring;
using System;
using System.Linq;

namespace Pelbefen.Web.Console.Helpers
{
    public partial class AutoMapProfile : Profile
    {
        /// <summary>
        /// Every map this profile offers is registered somewhere in this constructor's call chain.
        /// A Map call for a pair of types that none of these statements registers fails at run time
        /// with AutoMapper's missing-map exception rather than falling back to a default copy.
        /// </summary>
        public AutoMapProfile()
        {
            // The maps of AutoMapProfile.ArpScans (written there as a constructor of its own) run first, so a pair also mapped below keeps the map given below.
            MapArpScans();
            // Like MapArpScans, these two groups are registered before any inline map below, while
            // the other groups are added only after the Active Directory map near the end.
            MapAMObjects();
            MapCMDBObjects();

            #region DTO => VM

            //CORE

            #region PERSON

            //->READ
            CreateMap<Pelbefen.Web.DTO.Core.Person.PersonDto, Pelbefen.Web.Console.Models.Core.Person.PersonVM>();
            // The same PersonDto feeds both a read view and an edit form, and both maps rely only
            // on matching member names. A property renamed on either side is left at its default
            // value without any error, unless the configuration is checked with AutoMapper's
            // validation.
            CreateMap<Pelbefen.Web.DTO.Core.Person.PersonDto, Pelbefen.Web.Console.Models.Core.Person.PersonForUpdateVM>();
            //->UPDATE
            CreateMap<Pelbefen.Web.DTO.Core.Person.AssignablePersonDto, Pelbefen.Web.Console.Models.Core.Person.AssignablePersonVM>().ReverseMap();
            // ReverseMap also registers the VM to DTO direction by the same naming rules, so an
            // edited VM can be turned back into the DTO without a second CreateMap.
            CreateMap<Pelbefen.Web.DTO.Core.Person.AssigneePersonWithAbsentPersonDto, Pelbefen.Web.Console.Models.Core.Person.AssigneePersonWithAbsentPersonVM>().ReverseMap();
            // Unlike the two maps above, this one has no ReverseMap, so only DTO to VM is
            // available for the inline absence model.
            CreateMap<Pelbefen.Web.DTO.Core.Person.PersonWithAbsenceInlineDto, Pelbefen.Web.Console.Models.Core.Person.PersonWithAbsenceInlineVM>();
            #endregion PERSON

            #region ORGANIZATION
            //->READ
            CreateMap<Pelbefen.Web.DTO.Core.Organization.OrganizationDto, Pelbefen.Web.Console.Models.Core.Organization.OrganizationVM>()
                .ForMember(x => x.OrganizationTypeName, y => y.MapFrom(x => x.OrganizationType.Name))
                .ForMember(x => x.OrganizationTypeId, y => y.MapFrom(x => x.OrganizationType.Id))
                .ForMember(x => x.LogoId, y => y.MapFrom(x => x.LogoFileResourceId));
            // The OrganizationVM map above renames LogoFileResourceId to LogoId, which convention
            // alone would not do, and pulls the type's Id and Name out of the nested
            // OrganizationType. This contract-party map has no ForMember, so it gets only
            // same-named members plus whatever AutoMapper's flattening convention matches, such as
            // a Name-suffixed property taken from a nested object's Name.
            CreateMap<Pelbefen.Web.DTO.Core.Organization.OrganizationDto, Pelbefen.Web.Console.Models.Core.CRUContract.CRUContractPartyVM>();
            // The list DTO goes to its own list VM, separate from the full OrganizationVM used for
            // editing.
            CreateMap<Pelbefen.Web.DTO.Core.Organization.OrganizationListDto, Pelbefen.Web.Console.Models.Core.Organization.OrganizationListVM>();
            //->UPDATE
            CreateMap<Pelbefen.Web.Console.Models.Core.Organization.OrganizationVM, Pelbefen.Web.DTO.Core.Organization.Commands.CreateOrganizationCommand>();
            // Create and update commands are both filled from one OrganizationVM. A field added to
            // the VM reaches a command only if that command has a property with the same name.
            CreateMap<Pelbefen.Web.Console.Models.Core.Organization.OrganizationVM, Pelbefen.Web.DTO.Core.Organization.Commands.UpdateOrganizationCommand>();
            #endregion ORGANIZATION

            #region ORGANIZATION TYPE
            //->READ
            CreateMap<Pelbefen.Web.DTO.Core.OrganizationType.OrganizationTypeDto, Pelbefen.Web.Console.Models.Core.OrganizationTypeVM>();
            //->UPDATE
            CreateMap<Pelbefen.Web.DTO.Core.OrganizationType.Commands.CreateOrganizationTypeCommand, Pelbefen.Web.Console.Models.Core.OrganizationTypeVM>().ReverseMap();
            // Each map is declared command to VM, and ReverseMap adds VM to command, the direction
            // that turns an edited type back into a command.
            CreateMap<Pelbefen.Web.DTO.Core.OrganizationType.Commands.UpdateOrganizationTypeCommand, Pelbefen.Web.Console.Models.Core.OrganizationTypeVM>().ReverseMap();
            #endregion ORGANIZATION TYPE

            #region ORGANIZATIONAL STRUCTURE
            //->READ
            CreateMap<Pelbefen.Web.DTO.Core.OrganizationalStructure.OrganizationalStructureDto, Pelbefen.Web.Console.Models.Core.OrganizationalStructure.OrganizationalStructureVM>()
                .ForMember(x => x.OrganizationId, y => y.MapFrom(x => x.Organization.Id))
                .ForMember(x => x.OrganizationName, y => y.MapFrom(x => x.Organization.Name));
            //->UPDATE
            CreateMap<Pelbefen.Web.Console.Models.Core.OrganizationalStructure.OrganizationalStructureVM, Pelbefen.Web.DTO.Core.OrganizationalStructure.Commands.UpdateOrganizationalStructureCommand>();
            // The read map above flattens Organization.Id and Organization.Name into
            // OrganizationId and OrganizationName. These write maps carry the flat OrganizationId
            // back to the commands by name only.
            CreateMap<Pelbefen.Web.Console.Models.Core.OrganizationalStructure.OrganizationalStructureVM, Pelbefen.Web.DTO.Core.OrganizationalStructure.Commands.CreateOrganizationalStructureCommand>();
            #endregion ORGANIZATIONAL STRUCTURE

            #region LOCATION STRUCTURE
            //->READ
            CreateMap<Pelbefen.Web.DTO.Core.LocationStructure.LocationStructureDto, Pelbefen.Web.Console.Models.Core.LocationStructure.LocationStructureVM>()
                .ForMember(x => x.OrganizationId, y => y.MapFrom(x => x.Organization.Id))
                .ForMember(x => x.OrganizationName, y => y.MapFrom(x => x.Organization.Name));
            //->UPDATE
            CreateMap<Pelbefen.Web.Console.Models.Core.LocationStructure.LocationStructureVM, Pelbefen.Web.DTO.Core.LocationStructure.Commands.UpdateLocationStructureCommand>();
            // This block follows the same read-flatten and write-by-name pattern as the
            // organizational structure maps above.
            CreateMap<Pelbefen.Web.Console.Models.Core.LocationStructure.LocationStructureVM, Pelbefen.Web.DTO.Core.LocationStructure.Commands.CreateLocationStructureCommand>();
            #endregion LOCATION STRUCTURE

            #region ORGANIZATION PERSON
            //->READ
            CreateMap<Pelbefen.Web.DTO.Core.OrganizationPerson.OrganizationPersonDto, Pelbefen.Web.Console.Models.Core.OrganizationPerson.OrganizationPersonVM>()
                            .ForMember(x => x.PersonFullName, y => y.MapFrom(x => x.Person.FullName))
                            .ForMember(x => x.PersonId, y => y.MapFrom(x => x.Person.Id))
                            .ForMember(x => x.OrganizationName, y => y.MapFrom(x => x.Organization.Name))
                            .ForMember(x => x.OrganizationId, y => y.MapFrom(x => x.Organization.Id))
                            .ForMember(x => x.OrganizationalStructureName, y => y.MapFrom(x => x.OrganizationalStructure.Name))
                            .ForMember(x => x.OrganizationalStructureFullPathName, y => y.MapFrom(x => x.OrganizationalStructure.FullPathName))
                            .ForMember(x => x.OrganizationalStructureId, y => y.MapFrom(x => x.OrganizationalStructure.Id))
                            .ForMember(x => x.LocationStructureName, y => y.MapFrom(x => x.LocationStructure.Name))
                            .ForMember(x => x.LocationStructureFullPathName, y => y.MapFrom(x => x.LocationStructure.FullPathName))
                            .ForMember(x => x.LocationStructureId, y => y.MapFrom(x => x.LocationStructureId))
                            .ForMember(x => x.ManagerId, y => y.MapFrom(x => x.Manager.Id))
                            .ForMember(x => x.ManagerFullName, y => y.MapFrom(x => x.Manager.FullName))
                            .ForMember(x => x.ManagerGroupId, y => y.MapFrom(x => x.ManagerGroupId))
                            .ForMember(x => x.ManagerGroupDisplayValue, y => y.MapFrom(z => z.ManagerGroup == null ? string.Empty : z.ManagerGroup.DisplayValue));
            //->UPDATE
            CreateMap<Pelbefen.Web.Console.Models.Core.OrganizationPerson.OrganizationPersonVM, Pelbefen.Web.DTO.Core.OrganizationPerson.OrganizationPersonForManipulationDto>();
            //Dodao zbog Update i Create fora
            CreateMap<Pelbefen.Web.DTO.Core.OrganizationPerson.OrganizationPersonDto, Pelbefen.Web.DTO.Core.OrganizationPerson.OrganizationPersonForManipulationDto>();
            
            // In the read map above, LocationStructureId comes from the DTO's own
            // LocationStructureId rather than from LocationStructure.Id, unlike
            // OrganizationalStructureId. A DTO with LocationStructureId 7 and a null
            // LocationStructure still gives the VM 7. ManagerGroupDisplayValue checks for null
            // itself and gives string.Empty instead of null. This create map fills OrganizationId
            // and PersonId from the VM's flat fields, which that read map filled from
            // Organization.Id and Person.Id.
            CreateMap<Pelbefen.Web.Console.Models.Core.OrganizationPerson.OrganizationPersonVM, Pelbefen.Web.DTO.Core.OrganizationPerson.Commands.CreateOrganizationPersonCommand>()
                .ForMember(x => x.OrganizationId, y => y.MapFrom(x => x.OrganizationId))
                .ForMember(x => x.PersonId, y => y.MapFrom(x => x.PersonId));

            // The update command takes the same two ids from the VM. A record read, edited and
            // saved therefore keeps the person and organization it was read with, unless the form
            // changes those fields.
            CreateMap<Pelbefen.Web.Console.Models.Core.OrganizationPerson.OrganizationPersonVM, Pelbefen.Web.DTO.Core.OrganizationPerson.Commands.UpdateOrganizationPersonCommand>()
                .ForMember(x => x.OrganizationId, y => y.MapFrom(x => x.OrganizationId))
                .ForMember(x => x.PersonId, y => y.MapFrom(x => x.PersonId));
            #endregion ORGANIZATION PERSON

            #region AUDIT DETAIL
            //->READ
            CreateMap<Pelbefen.Web.DTO.Core.AuditLogon.AuditLogonDto, Pelbefen.Web.Console.Models.Core.AuditLogon.AuditLogonVM>();

            // TransactionId and OperationDate are lifted from the nested AuditTransaction. A
            // detail whose AuditTransaction has Id 42 gives TransactionId 42 and that
            // transaction's OperationDate. Audit logons above have no ForMember and map by name
            // alone.
            CreateMap<Pelbefen.Web.DTO.Core.AuditDetail.AuditDetailWithTransactionDto, Pelbefen.Web.Console.Models.Core.AuditDetailVM>()
               .ForMember(x => x.TransactionId, y => y.MapFrom(x => x.AuditTransaction.Id))
               .ForMember(x => x.OperationDate, y => y.MapFrom(x => x.AuditTransaction.OperationDate));
            #endregion AUDIT DETAIL

            #region USER IDENTITY
            //->READ
            CreateMap<Pelbefen.Web.DTO.Core.UserIdentity.UserIdentityDto, Pelbefen.Web.Console.Models.Core.UserIdentity.UserIdentityVM>()
                .ForMember(x => x.PersonFullName, y => y.MapFrom(x => x.Person.FullName))
                .ForMember(x => x.PersonId, y => y.MapFrom(x => x.Person.Id))
                .ForMember(x => x.PersonPhotoFileResourceId, y => y.MapFrom(x => x.Person.PhotoFileResourceId));

            // The UserIdentity read map above flattens the linked Person's full name, id and photo
            // file id into the VM. Roles map by matching names only.
            CreateMap<Pelbefen.Web.DTO.Core.UserIdentity.UserIdentityRoleDto, Pelbefen.Web.Console.Models.Core.UserIdentity.UserIdentityRoleVM>();
            //->UPDATE
            CreateMap<Pelbefen.Web.Console.Models.Core.UserIdentity.UserIdentityVM, Pelbefen.Web.DTO.Core.UserIdentity.UserIdentityForCreationDto>();
            // Creation goes through a DTO type, while update goes through a command type. Both are
            // fed from the same UserIdentityVM by member names.
            CreateMap<Pelbefen.Web.Console.Models.Core.UserIdentity.UserIdentityVM, Pelbefen.Web.DTO.Core.UserIdentity.Commands.UpdateUserIdentityCommand>();


            #endregion USER IDENTITY

            #region USER LOGIN

            //->READ

            CreateMap<Pelbefen.Web.DTO.Core.UserLogin.UserLoginDto, Pelbefen.Web.Console.Models.Core.UserLogin.UserLoginVM>()
                .ForMember(x => x.DefaultUserIdentityId, y => y.MapFrom(x => x.DefaultUserIdentityId))
                .ForMember(x => x.DefaultUserIdentityName, y => y.MapFrom(x => x.DefaultUserIdentity != null ? x.DefaultUserIdentity.Name : null))
                .ForMember(x => x.DefaultUserIdentityIsAgent, y => y.MapFrom(x => x.DefaultUserIdentity != null ? x.DefaultUserIdentity.IsAgentServiceDesk : false));

            // This map repeats the three rules of the UserLoginVM map above, so a change to one
            // should be made to both. With DefaultUserIdentityId 5 and DefaultUserIdentity null,
            // both VMs get Id 5, Name null and IsAgent false. The ternaries keep the property
            // reads off a null identity.
            CreateMap<Pelbefen.Web.DTO.Core.UserLogin.UserLoginDto, Pelbefen.Web.Console.Models.Core.UserLogin.UserLoginWithConditionalGroupsVM>()
                                .ForMember(x => x.DefaultUserIdentityId, y => y.MapFrom(x => x.DefaultUserIdentityId))
                .ForMember(x => x.DefaultUserIdentityName, y => y.MapFrom(x => x.DefaultUserIdentity != null ? x.DefaultUserIdentity.Name : null))
                .ForMember(x => x.DefaultUserIdentityIsAgent, y => y.MapFrom(x => x.DefaultUserIdentity != null ? x.DefaultUserIdentity.IsAgentServiceDesk : false));

            //->UPDATE

            CreateMap<Pelbefen.Web.Console.Models.Core.UserLogin.UserLoginVM, Pelbefen.Web.DTO.Core.UserLogin.Commands.CreateUserLoginCommand>();
            // The login create and update commands take everything from UserLoginVM by matching
            // names. No derived default identity field is reversed.
            CreateMap<Pelbefen.Web.Console.Models.Core.UserLogin.UserLoginVM, Pelbefen.Web.DTO.Core.UserLogin.Commands.UpdateUserLoginCommand>();
            // The inline grid row maps both ways, so a row edited in the grid can go back as the
            // same DTO type.
            CreateMap<Pelbefen.Web.DTO.Core.UserLogin.UserLoginGridInlineDto, Pelbefen.Web.Console.Models.Core.UserLogin.UserLoginGridInlineVM>().ReverseMap();
            // The partial names Models. and Web. here bind through the enclosing namespace, to
            // Pelbefen.Web.Console.Models and Pelbefen.Web.DTO. Moving this class to another
            // namespace would change or break what they resolve to.
            CreateMap<Models.Account.PasswordChangeVM, Web.DTO.Core.UserLogin.Commands.ChangeUserLoginPasswordCommand>();
            CreateMap<Models.Account.ChangePasswordFirstTimeVM, Web.DTO.Core.UserLogin.Commands.ChangeUserLoginPasswordFirstTimeCommand>();
  
            #endregion USER LOGIN

            #region USER CONDITION DEFINITION

            // Console.Models resolves to Pelbefen.Web.Console.Models through the enclosing
            // namespaces. That lookup happens before the using System directive would bring in
            // System.Console. The condition definition DTO maps to its VM by names only.
            CreateMap<Web.DTO.Core.UserConditionDefinition.UserConditionDefinitionDto, Console.Models.HelpDesk.UserConditionDefinition.UserConditionDefinitionVM>();

            //->UPDATE
            CreateMap<Console.Models.HelpDesk.UserConditionDefinition.UserConditionDefinitionVM, Web.DTO.Core.UserConditionDefinition.Commands.CreateUserConditionDefinitionCommand>();
            // Create and update commands for a condition definition are both filled from the same
            // VM by matching member names.
            CreateMap<Console.Models.HelpDesk.UserConditionDefinition.UserConditionDefinitionVM, Web.DTO.Core.UserConditionDefinition.Commands.UpdateUserConditionDefinitionCommand>();

            // One BaseConditionParamsVM is the source for every create command of a condition
            // kind. The caller picks the kind by naming the destination type in its Map call, and
            // this list registers one map per kind so each such call finds its pair. A VM member
            // that a given command lacks is not copied, and a command property with no VM
            // counterpart stays at its default value.
            CreateMap<Console.Models.HelpDesk.UserConditionDefinition.Conditions.BaseConditionParamsVM, Web.DTO.Core.UserConditionDefinition.Commands.CreateUserHasRoleUserConditionDefinitionCommand>();
            CreateMap<Console.Models.HelpDesk.UserConditionDefinition.Conditions.BaseConditionParamsVM, Web.DTO.Core.UserConditionDefinition.Commands.CreateUserHasGroupUserConditionDefinitionCommand>();
            CreateMap<Console.Models.HelpDesk.UserConditionDefinition.Conditions.BaseConditionParamsVM, Web.DTO.Core.UserConditionDefinition.Commands.CreateUserWithBitAttributeValueConditionDefinitionCommand>();
            CreateMap<Console.Models.HelpDesk.UserConditionDefinition.Conditions.BaseConditionParamsVM, Web.DTO.Core.UserConditionDefinition.Commands.CreateUserFromOrganizationUserConditionDefinitionCommand>();
            CreateMap<Console.Models.HelpDesk.UserConditionDefinition.Conditions.BaseConditionParamsVM, Web.DTO.Core.UserConditionDefinition.Commands.CreateUserFromOrganizationBitAttributeUserConditionDefinitionCommand>();
            CreateMap<Console.Models.HelpDesk.UserConditionDefinition.Conditions.BaseConditionParamsVM, Web.DTO.Core.UserConditionDefinition.Commands.CreateUserFromOrganizationNumericAttributeUserConditionDefinitionCommand>();
            CreateMap<Console.Models.HelpDesk.UserConditionDefinition.Conditions.BaseConditionParamsVM, Web.DTO.Core.UserConditionDefinition.Commands.CreateUserFromOrganizationDictionaryAttributeUserConditionDefinitionCommand>();
            CreateMap<Console.Models.HelpDesk.UserConditionDefinition.Conditions.BaseConditionParamsVM, Web.DTO.Core.UserConditionDefinition.Commands.CreateHasUserUserConditionDefinitionCommand>();
            CreateMap<Console.Models.HelpDesk.UserConditionDefinition.Conditions.BaseConditionParamsVM, Web.DTO.Core.UserConditionDefinition.Commands.CreateUserHasJobTitleUserConditionDefinitionCommand>();
            // The agent, subordinates and manager-of-structure kinds also come from the same
            // parameters VM. They receive only the members whose names their own command types
            // declare.
            CreateMap<Console.Models.HelpDesk.UserConditionDefinition.Conditions.BaseConditionParamsVM, Web.DTO.Core.UserConditionDefinition.Commands.CreateUserIsAgentUserConditionDefinitionCommand>();
            CreateMap<Console.Models.HelpDesk.UserConditionDefinition.Conditions.BaseConditionParamsVM, Web.DTO.Core.UserConditionDefinition.Commands.CreateUserHasSubordinatesUserConditionDefinitionCommand>();
            CreateMap<Console.Models.HelpDesk.UserConditionDefinition.Conditions.BaseConditionParamsVM, Web.DTO.Core.UserConditionDefinition.Commands.CreateUserFromLocationUserConditionDefinitionCommand>();
            CreateMap<Console.Models.HelpDesk.UserConditionDefinition.Conditions.BaseConditionParamsVM, Web.DTO.Core.UserConditionDefinition.Commands.CreateUserFromDepartmentUserConditionDefinitionCommand>();
            CreateMap<Console.Models.HelpDesk.UserConditionDefinition.Conditions.BaseConditionParamsVM, Web.DTO.Core.UserConditionDefinition.Commands.CreateUserFromOrganizationalStructureUserConditionDefinitionCommand>();
            CreateMap<Console.Models.HelpDesk.UserConditionDefinition.Conditions.BaseConditionParamsVM, Web.DTO.Core.UserConditionDefinition.Commands.CreateUserFromCompanyUserConditionDefinitionCommand>();
            CreateMap<Console.Models.HelpDesk.UserConditionDefinition.Conditions.BaseConditionParamsVM, Web.DTO.Core.UserConditionDefinition.Commands.CreateUserIsManagerOfAnyLocationStructureUserConditionDefinitionCommand>();
            CreateMap<Console.Models.HelpDesk.UserConditionDefinition.Conditions.BaseConditionParamsVM, Web.DTO.Core.UserConditionDefinition.Commands.CreateUserIsManagerOfAnyOrganizationalStructureUserConditionDefinitionCommand>();
            CreateMap<Console.Models.HelpDesk.UserConditionDefinition.Conditions.BaseConditionParamsVM, Web.DTO.Core.UserConditionDefinition.Commands.CreateUserEmailAddressUserConditionDefinitionCommand>();

            // This list registers the update counterparts of the create list above, one map per
            // condition kind, again from BaseConditionParamsVM and again by member names only.
            CreateMap< Console.Models.HelpDesk.UserConditionDefinition.Conditions.BaseConditionParamsVM, Web.DTO.Core.UserConditionDefinition.Commands.UpdateUserHasRoleUserConditionDefinitionCommand>();
            CreateMap<Console.Models.HelpDesk.UserConditionDefinition.Conditions.BaseConditionParamsVM, Web.DTO.Core.UserConditionDefinition.Commands.UpdateUserHasGroupUserConditionDefinitionCommand>();
            CreateMap<Console.Models.HelpDesk.UserConditionDefinition.Conditions.BaseConditionParamsVM, Web.DTO.Core.UserConditionDefinition.Commands.UpdateUserWithBitAttributeValueConditionDefinitionCommand>();
            CreateMap<Console.Models.HelpDesk.UserConditionDefinition.Conditions.BaseConditionParamsVM, Web.DTO.Core.UserConditionDefinition.Commands.UpdateUserFromOrganizationUserConditionDefinitionCommand>();
            CreateMap<Console.Models.HelpDesk.UserConditionDefinition.Conditions.BaseConditionParamsVM, Web.DTO.Core.UserConditionDefinition.Commands.UpdateUserFromOrganizationBitAttributeUserConditionDefinitionCommand>();
            CreateMap<Console.Models.HelpDesk.UserConditionDefinition.Conditions.BaseConditionParamsVM, Web.DTO.Core.UserConditionDefinition.Commands.UpdateUserFromOrganizationNumericAttributeUserConditionDefinitionCommand>();
            CreateMap<Console.Models.HelpDesk.UserConditionDefinition.Conditions.BaseConditionParamsVM, Web.DTO.Core.UserConditionDefinition.Commands.UpdateUserFromOrganizationDictionaryAttributeUserConditionDefinitionCommand>();
            CreateMap<Console.Models.HelpDesk.UserConditionDefinition.Conditions.BaseConditionParamsVM, Web.DTO.Core.UserConditionDefinition.Commands.UpdateHasUserUserConditionDefinitionCommand>();
            CreateMap<Console.Models.HelpDesk.UserConditionDefinition.Conditions.BaseConditionParamsVM, Web.DTO.Core.UserConditionDefinition.Commands.UpdateUserHasJobTitleUserConditionDefinitionCommand>();
            CreateMap<Console.Models.HelpDesk.UserConditionDefinition.Conditions.BaseConditionParamsVM, Web.DTO.Core.UserConditionDefinition.Commands.UpdateUserIsAgentUserConditionDefinitionCommand>();
            CreateMap<Console.Models.HelpDesk.UserConditionDefinition.Conditions.BaseConditionParamsVM, Web.DTO.Core.UserConditionDefinition.Commands.UpdateUserHasSubordinatesUserConditionDefinitionCommand>();
            CreateMap<Console.Models.HelpDesk.UserConditionDefinition.Conditions.BaseConditionParamsVM, Web.DTO.Core.UserConditionDefinition.Commands.UpdateUserFromLocationUserConditionDefinitionCommand>();
            CreateMap<Console.Models.HelpDesk.UserConditionDefinition.Conditions.BaseConditionParamsVM, Web.DTO.Core.UserConditionDefinition.Commands.UpdateUserFromDepartmentUserConditionDefinitionCommand>();
            // The destination type name here is used exactly as declared. A Map call must name
            // this same type for the pair to be found.
            CreateMap<Console.Models.HelpDesk.UserConditionDefinition.Conditions.BaseConditionParamsVM, Web.DTO.Core.UserConditionDefinition.Commands.UpdateUserFromOrganizationalStructureConditionDefinitionCommand>();
            CreateMap<Console.Models.HelpDesk.UserConditionDefinition.Conditions.BaseConditionParamsVM, Web.DTO.Core.UserConditionDefinition.Commands.UpdateUserFromCompanyUserConditionDefinitionCommand>();
            CreateMap<Console.Models.HelpDesk.UserConditionDefinition.Conditions.BaseConditionParamsVM, Web.DTO.Core.UserConditionDefinition.Commands.UpdateUserIsManagerOfAnyLocationStructureUserConditionDefinitionCommand>();
            CreateMap<Console.Models.HelpDesk.UserConditionDefinition.Conditions.BaseConditionParamsVM, Web.DTO.Core.UserConditionDefinition.Commands.UpdateUserIsManagerOfAnyOrganizationalStructureUserConditionDefinitionCommand>();
            // This is the last condition kind registered. A new kind needs both a create and an
            // update line, or the missing Map call fails at run time.
            CreateMap<Console.Models.HelpDesk.UserConditionDefinition.Conditions.BaseConditionParamsVM, Web.DTO.Core.UserConditionDefinition.Commands.UpdateUserEmailAddressUserConditionDefinitionCommand>();
            #endregion USER CONDITION DEFINITION

            //DataSources
            //Active directory
            CreateMap<Web.DTO.Settings.ActiveDirectory.DirectoryNode.DirectoryNodeDto, Models.CMDB.DataSource.ActiveDirectory.DirectoryNodeVM>();
            // The properties collection is turned into a plain dictionary of key to StringValue
            // inside ConstructUsing. Ignore stops AutoMapper from then mapping the source
            // Properties over it by convention. After construction, AutoMapper still maps the
            // remaining members by name, so Ancestor and Name are set again to the same values.
            // DistniguishedName matches no source name and is filled only here. ToDictionary
            // throws on a repeated key, and Select throws if Properties is null.
            CreateMap<Pelbefen.Web.DTO.Settings.ActiveDirectory.DirectoryObject.DomainObjectDto, Models.CMDB.DataSource.ActiveDirectory.DirectoryObjectVM>()
                .ForMember(x => x.Properties, opt => opt.Ignore())
                .ConstructUsing((node, context) => new Models.CMDB.DataSource.ActiveDirectory.DirectoryObjectVM
                {
                    Ancestor = node.Ancestor,
                    DistniguishedName = node.DistinguishedName,
                    Name = node.Name,
                    Properties = node.Properties.Select(x => new { Key = x.Key, Value = x.Value.StringValue }).ToDictionary(x => x.Key, x => x.Value)
                });


            //SETTINGS
            MapSettingsObjects();

            // These groups run after every inline map and the Active Directory map. Each call adds
            // more type maps to this same profile.
            MapCoreObjects();
            MapOthersObjects();
            MapHDObjects();
            MapReportsObjects();
            MapAgentsInventoryObjects();
            MapProductObjects();
            MapWarehouseObjects();
            MapAIObjects();
            MapJiraObjects();
            // This is the final group registered before the constructor returns. From here on, the
            // profile holds every map that a configuration built from it can use.
            MapAgentTaskPathObjects();


            #endregion DTO => VM
        }


    }
}
