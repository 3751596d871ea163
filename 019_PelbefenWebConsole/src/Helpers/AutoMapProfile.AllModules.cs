/*
 * Registers the AutoMapper maps that turn service DTOs into the console's view models and turn
 * view models into create and update commands. They cover user profiles, organizations, people and
 * logins, CMDB assets, relations and attributes, settings and synchronization, notification
 * templates, schedules, form attributes, widgets and help desk data. The method only registers
 * maps, and a later mapper.Map call, such as the ones in the controllers, picks the map whose
 * source and destination types match its arguments. Most pairs chain ReverseMap so the same
 * registration serves both directions. Some command maps read values from the mapping context's
 * Items instead of the source, so those calls must supply the key.
 */
using AutoMapper;
using Pelbefen.Shared;
using Pelbefen.Shared.DirectoryService;
using Pelbefen.Shared.Domain.Discovery;
using Pelbefen.Shared.Scheduler;
using Pelbefen.Web.Console.Models.Core.Organization;
using Pelbefen.Web.Console.Models.Core.OrganizationalStructure;
using Pelbefen.Web.Console.Models.Core.OrganizationPerson;
using Pelbefen.Web.Console.Models.CMDB.DataSource.ActiveDirectory;
using Pelbefen.Web.Console.Models.Product;
using Pelbefen.Web.Console.Models.Settings.DirectoryDefinition;
using Pelbefen.Web.Console.Models.Settings.DirectoryService;
using Pelbefen.Web.DTO.CMDB.AssetCIType.Commands;
using Pelbefen.Web.DTO.CMDB.AssetCITypeFormAttribute;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition;
using Pelbefen.Web.DTO.CMDB.Asset.Commands;
using Pelbefen.Web.DTO.CMDB.AssetAttributeValue;
using Pelbefen.Web.DTO.CMDB.CIRelation;
using Pelbefen.Web.DTO.CMDB.CIRelation.Commands;
using Pelbefen.Web.DTO.CMDB.CIRelationAttributeValue.Commands;
using Pelbefen.Web.DTO.CMDB.CIRelationPermit;
using Pelbefen.Web.DTO.CMDB.CIRelationPermit.Commands;
using Pelbefen.Web.DTO.CMDB.ConfigurationItem.Commands;
using Pelbefen.Web.DTO.CMDB.DataSource;
using Pelbefen.Web.DTO.CMDB.Licenses.License;
using Pelbefen.Web.DTO.CMDB.ScheduleDefinition.Commands;
using Pelbefen.Web.DTO.CMDB.TaskSchedulerDefinition.Commands;
using Pelbefen.Web.DTO.Core.AuditDetail;
using Pelbefen.Web.DTO.Core.Document;
using Pelbefen.Web.DTO.Core.DocumentType;
using Pelbefen.Web.DTO.Core.LocationStructure;
using Pelbefen.Web.DTO.Core.NotificationTemplate;
using Pelbefen.Web.DTO.Core.NotificationTemplate.Commands;
using Pelbefen.Web.DTO.Core.Organization;
using Pelbefen.Web.DTO.Core.OrganizationalStructure;
using Pelbefen.Web.DTO.Core.OrganizationPerson;
using Pelbefen.Web.DTO.Core.OrganizationPerson.Commands;
using Pelbefen.Web.DTO.Core.FormAttribute;
using Pelbefen.Web.DTO.Core.ScheduleDefinition;
using Pelbefen.Web.DTO.Core.TaskSchedulerDefinition;
using Pelbefen.Web.DTO.Core.UserIdentity;
using Pelbefen.Web.DTO.Core.UserLogin;
using Pelbefen.Web.DTO.Core.WidgetDefinition;
using Pelbefen.Web.DTO.HelpDesk.Issue;
using Pelbefen.Web.DTO.HelpDesk.IssueCategory;
using Pelbefen.Web.DTO.HelpDesk.KnowledgeBase;
using Pelbefen.Web.DTO.HelpDesk.KnowledgeBaseCategory;
using Pelbefen.Web.DTO.HelpDesk.KnowledgeBasePost;
using Pelbefen.Web.DTO.HelpDesk.IssueCommentTemplateCondition.Commands;
using Pelbefen.Web.DTO.HelpDesk.ServiceCategory;
using Pelbefen.Web.DTO.Product;
using Pelbefen.Web.DTO.Settings.ActiveDirectory.DirectoryObject;
using Pelbefen.Web.DTO.Settings.ActiveDirectorySynchronizationConfiguration;
using Pelbefen.Web.DTO.Settings.ActiveDirectorySynchronizationConfiguration.Commands;
using Pelbefen.Web.DTO.Settings.Dictionary;
using Pelbefen.Web.DTO.Settings.GSMModemConfiguration.Commands;
using Pelbefen.Web.DTO.Settings.MailboxConfiguration.Commands;
using Pelbefen.Web.DTO.Settings.NetworkDefinition;
using Pelbefen.Web.DTO.Settings.Synchronization;
using Pelbefen.Web.DTO.Settings.Translation;
using System;
using System.Linq;
using AssetAttributeValueForManipulationDto = Pelbefen.Web.DTO.CMDB.AssetAttributeValue.AssetAttributeValueForManipulationDto;
using Pelbefen.Web.Console.Models.AssetManagement;
using Pelbefen.Web.Console.Models.AssetManagement.Licenses;
using Pelbefen.Web.Console.Models.AssetManagement.SoftwareScan;
using Pelbefen.Web.Console.Models.CMDB.AssetCIType;
using Pelbefen.Web.Console.Models.CMDB.Asset;
using Pelbefen.Web.Console.Models.CMDB.ConfigurationItem;
using Pelbefen.Web.Console.Models.CMDB.AttributeDefinition;
using Pelbefen.Web.Console.Models.CMDB.CIRelation;
using Pelbefen.Web.Console.Models.CMDB.CIRelationPermit;
using Pelbefen.Web.Console.Models.CMDB.DataSource.SynchronizationConfig;
using Pelbefen.Web.DTO.Core.ScheduleDefinition.Commands;

namespace Pelbefen.Web.Console.Helpers
{
    /// <summary>
    /// Each Ignore here marks a destination member that has no matching source. Without it,
    /// AutoMapper's configuration validation reports that member as unmapped. Removing an Ignore,
    /// or adding a member to a view model, can make validation fail.
    /// </summary>
    public partial class AutoMapProfile : Profile
    {

        /// <summary>
        /// Automapper profile configuration between VMs, Request Commands and DTO
        /// <see href="https://docs.automapper.org/en/latest/Getting-started.html#setting-up-your-profiles" />
        /// </summary>
        private void MapAllModules()
        {     

            // ErrorMessage exists only on the view model and is set by the console, not by the
            // service.
            CreateMap<Pelbefen.Web.DTO.Core.UserProfile.UserProfileDto, Pelbefen.Web.Console.Models.Core.UserProfile.UserProfileVM>()
                .ForMember(dest => dest.ErrorMessage, opts => opts.Ignore())
                .ReverseMap();

            // The creation DTO fills UserProfileForCreationVM by matching names, with only
            // ErrorMessage kept out. ReverseMap lets the submitted form be turned back into a
            // UserProfileForCreationDto. No other member is mapped explicitly, so renaming a
            // member on one side stops it from matching, and on the view model side AutoMapper's
            // configuration validation would then report it as unmapped.
            CreateMap<Pelbefen.Web.DTO.Core.UserProfile.UserProfileForCreationDto, Pelbefen.Web.Console.Models.Core.UserProfile.UserProfileForCreationVM>()
                .ForMember(dest => dest.ErrorMessage, opts => opts.Ignore())
                .ReverseMap();

            // UserProfileFullDto is a second source for the same UserProfileVM, so the view model
            // can be filled from either profile DTO through its own registration. Members that
            // only the full DTO has reach the view model only when it has a member with the same
            // name. ReverseMap also registers UserProfileVM to UserProfileFullDto, and the
            // destination type passed to Map decides which of the two reverse maps is used.
            CreateMap<Pelbefen.Web.DTO.Core.UserProfile.UserProfileFullDto, Pelbefen.Web.Console.Models.Core.UserProfile.UserProfileVM>()
                .ForMember(dest => dest.ErrorMessage, opts => opts.Ignore())
                .ReverseMap();
            
            // The update form pairs UserProfileForUpdateDto with UserProfileForUpdateVM. As with
            // creation, ErrorMessage is the only member configured, and everything else flows by
            // name in both directions through ReverseMap.
            CreateMap<Pelbefen.Web.DTO.Core.UserProfile.UserProfileForUpdateDto, Pelbefen.Web.Console.Models.Core.UserProfile.UserProfileForUpdateVM>()
                .ForMember(dest => dest.ErrorMessage, opts => opts.Ignore())
                .ReverseMap();

            #region Core services

            #region Organization Data


            // The logo and its content type are not taken from the DTO, so a view model built here
            // carries no image data until the caller sets it.
            CreateMap<Pelbefen.Web.DTO.Core.Organization.OrganizationDto, Pelbefen.Web.Console.Models.Core.Organization.OrganizationVM>()
                 .ForMember(dest => dest.CreatedByTitle, opts => opts.Ignore())
                 .ForMember(dest => dest.Logo, opts => opts.Ignore())
                 .ForMember(dest => dest.LogoContentType, opts => opts.Ignore())
                .ForMember(dest => dest.ModifiedByTitle, opts => opts.Ignore())
                .ForPath(dest => dest.CreatedBy, opts => opts.Ignore())
                .ForPath(dest => dest.ModifiedBy, opts => opts.Ignore())
                .ReverseMap();


            // The uploaded file in LogoFile becomes the command's Logo, and mapping back puts Logo
            // into LogoFile. The names differ, so these explicit paths are what carry the logo
            // through.
            CreateMap<Pelbefen.Web.Console.Models.Core.Organization.OrganizationVM, Pelbefen.Web.DTO.Core.Organization.Commands.CreateOrganizationCommand>()
               .ForPath(dest => dest.ParentId, opts => opts.MapFrom(src => src.ParentId))
               .ForPath(dest => dest.Name, opts => opts.MapFrom(src => src.Name))
               .ForPath(dest => dest.Code, opts => opts.MapFrom(src => src.Code))
               .ForPath(dest => dest.Description, opts => opts.MapFrom(src => src.Description))
               .ForPath(dest => dest.AssetPrefix, opts => opts.MapFrom(src => src.AssetPrefix))
               .ForPath(dest => dest.Logo, opts => opts.MapFrom(src => src.LogoFile))
               .ReverseMap()
               .ForPath(dest => dest.ParentId, opts => opts.MapFrom(src => src.ParentId))
               .ForPath(dest => dest.Name, opts => opts.MapFrom(src => src.Name))
               .ForPath(dest => dest.Code, opts => opts.MapFrom(src => src.Code))
               .ForPath(dest => dest.Description, opts => opts.MapFrom(src => src.Description))
               .ForPath(dest => dest.AssetPrefix, opts => opts.MapFrom(src => src.AssetPrefix))
               .ForPath(dest => dest.LogoFile, opts => opts.MapFrom(src => src.Logo));

            // The update command is mapped the same way as create and also carries Id. LogoFile
            // and Logo are exchanged in both directions.
            CreateMap<Pelbefen.Web.Console.Models.Core.Organization.OrganizationVM, Pelbefen.Web.DTO.Core.Organization.Commands.UpdateOrganizationCommand>()
               .ForPath(dest => dest.Id, opts => opts.MapFrom(src => src.Id))
               .ForPath(dest => dest.ParentId, opts => opts.MapFrom(src => src.ParentId))
               .ForPath(dest => dest.Name, opts => opts.MapFrom(src => src.Name))
               .ForPath(dest => dest.Code, opts => opts.MapFrom(src => src.Code))
               .ForPath(dest => dest.Description, opts => opts.MapFrom(src => src.Description))
               .ForPath(dest => dest.AssetPrefix, opts => opts.MapFrom(src => src.AssetPrefix))
               .ForPath(dest => dest.Logo, opts => opts.MapFrom(src => src.LogoFile))
               .ReverseMap()
               .ForPath(dest => dest.Id, opts => opts.MapFrom(src => src.Id))
               .ForPath(dest => dest.ParentId, opts => opts.MapFrom(src => src.ParentId))
               .ForPath(dest => dest.Name, opts => opts.MapFrom(src => src.Name))
               .ForPath(dest => dest.Code, opts => opts.MapFrom(src => src.Code))
               .ForPath(dest => dest.Description, opts => opts.MapFrom(src => src.Description))
               .ForPath(dest => dest.AssetPrefix, opts => opts.MapFrom(src => src.AssetPrefix))
               .ForPath(dest => dest.LogoFile, opts => opts.MapFrom(src => src.Logo));
            #endregion

            #region OrganizationalStructure Data

            // The parent and predecessor structure objects and the audit titles are not filled, so
            // a view model built here carries only the values the DTO supplies under matching
            // names. CreatedBy and ModifiedBy are ignored through ForPath, so the audit user
            // objects are not built from the DTO either. ReverseMap allows a view model to be
            // mapped back into an OrganizationalStructureDto by name.
            CreateMap<Pelbefen.Web.DTO.Core.OrganizationalStructure.OrganizationalStructureDto, Pelbefen.Web.Console.Models.Core.OrganizationalStructure.OrganizationalStructureVM>()
                  .ForMember(dest => dest.ParentOrganizationStructure, opts => opts.Ignore())
                .ForMember(dest => dest.PredecessorOrganizationalStructure, opts => opts.Ignore())
                .ForMember(dest => dest.CreatedByTitle, opts => opts.Ignore())
                .ForMember(dest => dest.ModifiedByTitle, opts => opts.Ignore())
                .ForPath(dest => dest.CreatedBy, opts => opts.Ignore())
                .ForPath(dest => dest.ModifiedBy, opts => opts.Ignore()).ReverseMap();

            // A new structure command takes ParentId, Name and Code explicitly. Any other command
            // member is copied by convention from a view model member with the same name. Id is
            // not listed, so the command receives an id only if it has an Id member matched by
            // name. ReverseMap also registers command to view model.
            CreateMap<Pelbefen.Web.Console.Models.Core.OrganizationalStructure.OrganizationalStructureVM, Pelbefen.Web.DTO.Core.OrganizationalStructure.Commands.CreateOrganizationalStructureCommand>()
               .ForPath(dest => dest.ParentId, opts => opts.MapFrom(src => src.ParentId))
               .ForPath(dest => dest.Name, opts => opts.MapFrom(src => src.Name))
               .ForPath(dest => dest.Code, opts => opts.MapFrom(src => src.Code)).ReverseMap();

            // The update command also maps Id explicitly, so it points at the structure whose Id
            // the view model holds. ParentId, Name and Code follow the same rules as in the create
            // map, and the remaining members are matched by name. The map adds no check, so an
            // unset Id is passed on as it is.
            CreateMap<Pelbefen.Web.Console.Models.Core.OrganizationalStructure.OrganizationalStructureVM, Pelbefen.Web.DTO.Core.OrganizationalStructure.Commands.UpdateOrganizationalStructureCommand>()
               .ForPath(dest => dest.Id, opts => opts.MapFrom(src => src.Id))
               .ForPath(dest => dest.ParentId, opts => opts.MapFrom(src => src.ParentId))
               .ForPath(dest => dest.Name, opts => opts.MapFrom(src => src.Name))
               .ForPath(dest => dest.Code, opts => opts.MapFrom(src => src.Code)).ReverseMap();
            #endregion

            #region LocationStructure Data

            // Country and the two ...AsString display members are not read from the DTO, so a
            // mapped view model has no display text for the location or its parent until the
            // caller fills it. The audit titles and the audit user objects are skipped the same
            // way as in the organization maps. ReverseMap lets the view model be mapped back into
            // a LocationStructureDto by matching names.
            CreateMap<Pelbefen.Web.DTO.Core.LocationStructure.LocationStructureDto, Pelbefen.Web.Console.Models.Core.LocationStructure.LocationStructureVM>()
              .ForMember(dest => dest.Country, opts => opts.Ignore())
              .ForMember(dest => dest.LocationStructureAsString, opts => opts.Ignore())
              .ForMember(dest => dest.ParentLocationStructureAsString, opts => opts.Ignore())
              .ForMember(dest => dest.CreatedByTitle, opts => opts.Ignore())
              .ForMember(dest => dest.ModifiedByTitle, opts => opts.Ignore())
              .ForPath(dest => dest.CreatedBy, opts => opts.Ignore())
              .ForPath(dest => dest.ModifiedBy, opts => opts.Ignore()).ReverseMap();
            #endregion

            #region OrganizationPerson Data

            // Name, Surname and Title are not filled from the DTO, and neither are the lookup and
            // display members. The caller fills them.
            CreateMap<Pelbefen.Web.DTO.Core.OrganizationPerson.OrganizationPersonDto, Pelbefen.Web.Console.Models.Core.OrganizationPerson.OrganizationPersonVM>()
                 .ForMember(dest => dest.Name, opts => opts.Ignore())
                 .ForMember(dest => dest.Surname, opts => opts.Ignore())
                .ForMember(dest => dest.Title, opts => opts.Ignore())
                .ForMember(dest => dest.ModeSelection, opts => opts.Ignore())
                .ForMember(dest => dest.ModifiedBy, opts => opts.Ignore())
                .ForMember(dest => dest.RemainingInventoryRecords, opts => opts.Ignore())
                .ForMember(dest => dest.UserIdentityTitle, opts => opts.Ignore())
                .ForMember(dest => dest.ModifiedByTitle, opts => opts.Ignore())
                .ForMember(dest => dest.CreatedByTitle, opts => opts.Ignore())
                .ForMember(dest => dest.MaximumAllowedInventoryRecords, opts => opts.Ignore())
                .ForMember(dest => dest.ChildPersons, opts => opts.Ignore())
                .ForMember(dest => dest.OrganizationalStructurePredecessor, opts => opts.Ignore())
                .ForMember(dest => dest.OrganizationalStructureSelection, opts => opts.Ignore())
                .ForMember(dest => dest.HelpDeskSettings, opts => opts.Ignore())
                .ForMember(dest => dest.ParentOrganizationPersons, opts => opts.Ignore())
                .ReverseMap();

            // Everything after ReverseMap configures the command-to-view-model direction only. The
            // VM-to-command direction relies on AutoMapper matching the member names.
            CreateMap<Pelbefen.Web.Console.Models.Core.OrganizationPerson.OrganizationPersonVM, Pelbefen.Web.DTO.Core.OrganizationPerson.Commands.CreateOrganizationPersonCommand>()
             .ReverseMap()
             .ForPath(dest => dest.OrganizationId, opts => opts.MapFrom(src => src.Organization.Id))
             .ForPath(dest => dest.Name, opts => opts.MapFrom(src => src.Name))
             .ForPath(dest => dest.Surname, opts => opts.MapFrom(src => src.Surname))
             .ForPath(dest => dest.Title, opts => opts.MapFrom(src => src.Title))
             .ForPath(dest => dest.IsOccupational, opts => opts.MapFrom(src => src.IsOccupational))
             .ForPath(dest => dest.PrimaryEmail, opts => opts.MapFrom(src => src.PrimaryEmail))
             .ForPath(dest => dest.SecondaryEmail, opts => opts.MapFrom(src => src.SecondaryEmail))
             .ForPath(dest => dest.PrimaryPhone, opts => opts.MapFrom(src => src.PrimaryPhone))
             .ForPath(dest => dest.SecondaryPhone, opts => opts.MapFrom(src => src.SecondaryPhone));

            // For update, the explicit paths again apply only to the reverse direction. The
            // forward direction matches members by name.
            CreateMap<Pelbefen.Web.Console.Models.Core.OrganizationPerson.OrganizationPersonVM, Pelbefen.Web.DTO.Core.OrganizationPerson.Commands.UpdateOrganizationPersonCommand>()
           .ReverseMap()
           .ForPath(dest => dest.OrganizationId, opts => opts.MapFrom(src => src.Organization.Id))
           .ForPath(dest => dest.Name, opts => opts.MapFrom(src => src.Name))
           .ForPath(dest => dest.Surname, opts => opts.MapFrom(src => src.Surname))
           .ForPath(dest => dest.Title, opts => opts.MapFrom(src => src.Title))
           .ForPath(dest => dest.IsOccupational, opts => opts.MapFrom(src => src.IsOccupational))
           .ForPath(dest => dest.PrimaryEmail, opts => opts.MapFrom(src => src.PrimaryEmail))
           .ForPath(dest => dest.SecondaryEmail, opts => opts.MapFrom(src => src.SecondaryEmail))
           .ForPath(dest => dest.PrimaryPhone, opts => opts.MapFrom(src => src.PrimaryPhone))
           .ForPath(dest => dest.SecondaryPhone, opts => opts.MapFrom(src => src.SecondaryPhone));

            #endregion
            #region AuditDetail Data
            // The audit titles are looked up elsewhere and are not taken from the DTO.
            CreateMap<Pelbefen.Web.DTO.Core.AuditDetail.AuditDetailWithTransactionDto, Pelbefen.Web.Console.Models.Core.AuditDetailVM>()
            .ForMember(dest => dest.ModifiedByTitle, opts => opts.Ignore())
            .ForMember(dest => dest.CreatedByTitle, opts => opts.Ignore())
            .ReverseMap();

            // This map copies an AuditDetailVM into another one but leaves out the two audit
            // titles.
            CreateMap<Pelbefen.Web.Console.Models.Core.AuditDetailVM, Pelbefen.Web.Console.Models.Core.AuditDetailVM>()
            .ForMember(dest => dest.ModifiedByTitle, opts => opts.Ignore())
            .ForMember(dest => dest.CreatedByTitle, opts => opts.Ignore())
            .ReverseMap();
            #endregion

            #region User Identity
            // OrganizationName and the audit titles are looked up after mapping.
            CreateMap<Pelbefen.Web.DTO.Core.UserIdentity.UserIdentityDto, Pelbefen.Web.Console.Models.Core.UserIdentity.UserIdentityVM>()
                .ForMember(dest => dest.OrganizationName, opts => opts.Ignore())
                .ForMember(dest => dest.ModifiedByTitle, opts => opts.Ignore())
                .ForMember(dest => dest.CreatedByTitle, opts => opts.Ignore()).ReverseMap();

            // PublicProduct is not taken from the DTO.
            CreateMap<Pelbefen.Web.DTO.Products.ProductKeys.ProductKeysForDeprovisionDto, Pelbefen.Web.Console.Models.Core.UserIdentity.UserProvisioningVM>()
              .ForMember(dest => dest.PublicProduct, opts => opts.Ignore()).ReverseMap();

            // A device is copied member by member by name, except PublicProduct, which stays at
            // its default until something else sets it. ReverseMap lets a DeviceVM be mapped back
            // to a DeviceDto the same way. The product key, device and license model maps in this
            // region all leave PublicProduct out, so the caller is responsible for product data in
            // every one of these view models.
            CreateMap<Pelbefen.Web.DTO.Products.Device.DeviceDto, Pelbefen.Web.Console.Models.Core.UserIdentity.DeviceVM>()
            .ForMember(dest => dest.PublicProduct, opts => opts.Ignore()).ReverseMap();

            // UserIdentityResultAsString is ignored in both directions, so it never crosses to or
            // from the DTO.
            CreateMap<Pelbefen.Web.DTO.Products.ProductKeys.ProductKeysForAuthorizationDto, Pelbefen.Web.Console.Models.Core.UserIdentity.UserProvisioningVM>()
               .ForMember(dest => dest.PublicProduct, opts => opts.Ignore())
               .ForMember(dest => dest.UserIdentityResultAsString, opts => opts.Ignore())
               .ReverseMap()
                .ForMember(dest => dest.UserIdentityResultAsString, opts => opts.Ignore());

            // Both PublicProduct and PublicUserIdentity are left out. The license model view
            // therefore carries the values the DTO has under matching names but neither related
            // object. Anything the page shows about the product or the user identity has to be
            // supplied after Map returns. ReverseMap registers the way back by name.
            CreateMap<Pelbefen.Web.DTO.Core.UserIdentity.UserIdentityLicenseModelDto, Pelbefen.Web.Console.Models.Core.UserIdentity.UserIdentityLicenseModelVM>()
             .ForMember(dest => dest.PublicProduct, opts => opts.Ignore())
             .ForMember(dest => dest.PublicUserIdentity, opts => opts.Ignore())
             .ReverseMap();

            // OrganizationId is taken from the nested Organization.Id, so the view model's
            // Organization must be set for the command to carry an organization.
            CreateMap<Pelbefen.Web.Console.Models.Core.UserIdentity.UserIdentityVM, Pelbefen.Web.DTO.Core.UserIdentity.Commands.CreateUserIdentityCommand>()
            .ForPath(dest => dest.OrganizationId, opts => opts.MapFrom(src => src.Organization.Id))
            .ForPath(dest => dest.Name, opts => opts.MapFrom(src => src.Name))
            .ForPath(dest => dest.Surname, opts => opts.MapFrom(src => src.Surname))
            .ForPath(dest => dest.Title, opts => opts.MapFrom(src => src.Title))
            .ReverseMap();

            // The update command reads OrganizationId from Organization.Id, as create does.
            CreateMap<Pelbefen.Web.Console.Models.Core.UserIdentity.UserIdentityVM, Pelbefen.Web.DTO.Core.UserIdentity.Commands.UpdateUserIdentityCommand>()
         .ForPath(dest => dest.OrganizationId, opts => opts.MapFrom(src => src.Organization.Id))
         .ForPath(dest => dest.Name, opts => opts.MapFrom(src => src.Name))
         .ForPath(dest => dest.Surname, opts => opts.MapFrom(src => src.Surname))
         .ForPath(dest => dest.Title, opts => opts.MapFrom(src => src.Title))
         .ReverseMap();
            #endregion

            #region User Login
            // The confirmation and audit members and the display names are not filled from the
            // DTO.
            CreateMap<Pelbefen.Web.DTO.Core.UserLogin.UserLoginDto, Pelbefen.Web.Console.Models.Core.UserLogin.UserLoginVM>()
                .ForMember(dest => dest.IsConfirmedString, opts => opts.Ignore())
                .ForMember(dest => dest.ConfirmedBy, opts => opts.Ignore())
                .ForMember(dest => dest.ConfirmedOn, opts => opts.Ignore())
                .ForMember(dest => dest.IsConfirmed, opts => opts.Ignore())
                .ForMember(dest => dest.CreatedByTitle, opts => opts.Ignore())
                .ForMember(dest => dest.ModifiedByTitle, opts => opts.Ignore())
                .ForMember(dest => dest.ModifiedOn, opts => opts.Ignore())
                .ForMember(dest => dest.CreatedOn, opts => opts.Ignore())
                .ForMember(dest => dest.PreferedOrganization, opts => opts.Ignore())
                .ForMember(dest => dest.UserIdentityName, opts => opts.Ignore())
                .ForMember(dest => dest.UserIdentitySurname, opts => opts.Ignore())
                .ForMember(dest => dest.DisableChangeToPreffered, opts => opts.Ignore())
                .ForMember(dest => dest.DefaultUserRoleId, opts => opts.Ignore()).ReverseMap();

            // Uses the same exclusion list as the UserLoginVM map above, plus
            // OrganizationPersonOriginType. The confirmation state (IsConfirmed, ConfirmedBy,
            // ConfirmedOn, IsConfirmedString), CreatedOn and ModifiedOn are not read from the DTO,
            // so all of them hold their defaults after mapping. DefaultUserRoleId and
            // PreferedOrganization are excluded too and have to be set by the caller. ReverseMap
            // turns this view model back into a UserLoginDto by matching names.
            CreateMap<Pelbefen.Web.DTO.Core.UserLogin.UserLoginDto, Pelbefen.Web.Console.Models.Core.UserLogin.UserLoginWithConditionalGroupsVM>()
               .ForMember(dest => dest.IsConfirmedString, opts => opts.Ignore())
               .ForMember(dest => dest.ConfirmedBy, opts => opts.Ignore())
               .ForMember(dest => dest.ConfirmedOn, opts => opts.Ignore())
               .ForMember(dest => dest.IsConfirmed, opts => opts.Ignore())
               .ForMember(dest => dest.CreatedByTitle, opts => opts.Ignore())
               .ForMember(dest => dest.ModifiedByTitle, opts => opts.Ignore())
               .ForMember(dest => dest.ModifiedOn, opts => opts.Ignore())
               .ForMember(dest => dest.CreatedOn, opts => opts.Ignore())
               .ForMember(dest => dest.PreferedOrganization, opts => opts.Ignore())
               .ForMember(dest => dest.UserIdentityName, opts => opts.Ignore())
               .ForMember(dest => dest.UserIdentitySurname, opts => opts.Ignore())
               .ForMember(dest => dest.DisableChangeToPreffered, opts => opts.Ignore())
               .ForMember(dest => dest.OrganizationPersonOriginType, opts => opts.Ignore())
               .ForMember(dest => dest.DefaultUserRoleId, opts => opts.Ignore()).ReverseMap();

            // Product logins use a different list from the other two login maps.
            // PreferedOrganization and DisableChangeToPreffered are not configured here, while
            // UserIdentityTitle and the two ProductUserIdentityObject members are ignored. The
            // product object identifier and name therefore stay empty after mapping and must be
            // filled by the caller. As in the other login maps, the confirmation, audit and date
            // members and DefaultUserRoleId are left out. ReverseMap registers the way back by
            // name.
            CreateMap<Pelbefen.Web.DTO.Core.UserLogin.UserLoginDto, Pelbefen.Web.Console.Models.Core.UserLogin.ProductUserLoginVM>()
               .ForMember(dest => dest.IsConfirmedString, opts => opts.Ignore())
               .ForMember(dest => dest.ConfirmedBy, opts => opts.Ignore())
               .ForMember(dest => dest.ConfirmedOn, opts => opts.Ignore())
               .ForMember(dest => dest.IsConfirmed, opts => opts.Ignore())
               .ForMember(dest => dest.CreatedByTitle, opts => opts.Ignore())
               .ForMember(dest => dest.ModifiedByTitle, opts => opts.Ignore())
               .ForMember(dest => dest.ModifiedOn, opts => opts.Ignore())
               .ForMember(dest => dest.CreatedOn, opts => opts.Ignore())
               .ForMember(dest => dest.UserIdentityName, opts => opts.Ignore())
               .ForMember(dest => dest.UserIdentitySurname, opts => opts.Ignore())
               .ForMember(dest => dest.UserIdentityTitle, opts => opts.Ignore())
               .ForMember(dest => dest.ProductUserIdentityObjectUniqueIdentifier, opts => opts.Ignore())
               .ForMember(dest => dest.ProductUserIdentityObjectName, opts => opts.Ignore())
               .ForMember(dest => dest.DefaultUserRoleId, opts => opts.Ignore()).ReverseMap();


            // UserIdentityId is flattened from the nested UserIdentity.Id.
            CreateMap<Pelbefen.Web.Console.Models.Core.UserLogin.UserLoginVM, Pelbefen.Web.DTO.Core.UserLogin.Commands.CreateUserLoginCommand>()
                .ForPath(dest => dest.UserIdentityId, opts => opts.MapFrom(src => src.UserIdentity.Id))
                .ReverseMap();

            // As with create, the user identity id is taken from the nested object.
            CreateMap<Pelbefen.Web.Console.Models.Core.UserLogin.UserLoginVM, Pelbefen.Web.DTO.Core.UserLogin.Commands.UpdateUserLoginCommand>()
                .ForPath(dest => dest.UserIdentityId, opts => opts.MapFrom(src => src.UserIdentity.Id))
                .ReverseMap();
            #endregion
            #endregion

            #region CMDB Services
            #region CMDB License Data
            // The license type title, the importer and the attribute definitions are resolved
            // after mapping.
            CreateMap<Pelbefen.Web.DTO.CMDB.Licenses.License.LicenseDto, Pelbefen.Web.Console.Models.AssetManagement.Licenses.LicenseVM>()
               .ForMember(dest => dest.LicenseTypeTitle, opts => opts.Ignore())
               .ForMember(dest => dest.ImportedBy, opts => opts.Ignore())
               .ForMember(dest => dest.CreatedByTitle, opts => opts.Ignore())
               .ForMember(dest => dest.AttributeDefinitions, opts => opts.Ignore())
               .ForMember(dest => dest.ModifiedByTitle, opts => opts.Ignore())
               .ForMember(dest => dest.ImportedByTitle, opts => opts.Ignore());

            // An archived license fills the same LicenseVM as a live one, with the same six
            // members left out, so code that takes a LicenseVM can handle both kinds. Neither
            // license map chains ReverseMap, so this method registers no map from LicenseVM back
            // to either license DTO.
            CreateMap<Pelbefen.Web.DTO.CMDB.Licenses.LicenseArchived.LicenseArchivedDto, Pelbefen.Web.Console.Models.AssetManagement.Licenses.LicenseVM>()
               .ForMember(dest => dest.LicenseTypeTitle, opts => opts.Ignore())
               .ForMember(dest => dest.ImportedBy, opts => opts.Ignore())
               .ForMember(dest => dest.CreatedByTitle, opts => opts.Ignore())
               .ForMember(dest => dest.AttributeDefinitions, opts => opts.Ignore())
               .ForMember(dest => dest.ModifiedByTitle, opts => opts.Ignore())
               .ForMember(dest => dest.ImportedByTitle, opts => opts.Ignore());
            #endregion

            #region CMDB AssetCIType Data
            // AssetCITypeVM is built through a constructor with a parameter named
            // ParentAssetCITypeAsString. ForCtorParam supplies that argument from the DTO's
            // ParentAssetCIType and matches the parameter by its name as a string, so renaming the
            // parameter breaks the match without a compile error. The icon picker, the icon text
            // and the audit titles are left out and keep whatever the constructor set. ReverseMap
            // lets the view model go back to an AssetCITypeDto by name.
            CreateMap<Pelbefen.Web.DTO.CMDB.AssetCIType.AssetCITypeDto, Pelbefen.Web.Console.Models.CMDB.AssetCIType.AssetCITypeVM>()
                .ForMember(dest => dest.IconSelection, opts => opts.Ignore())
                .ForMember(dest => dest.IconAsString, opts => opts.Ignore())
                .ForMember(dest => dest.CreatedByTitle, opts => opts.Ignore())
                .ForMember(dest => dest.ModifiedByTitle, opts => opts.Ignore())
                .ForCtorParam("ParentAssetCITypeAsString", opts => opts.MapFrom(src => src.ParentAssetCIType))
                .ReverseMap();

            // A new CI type command takes ParentId, UniqueIdentifier and TitlePattern explicitly
            // and every other member by name. ReverseMap also registers the command to view model
            // direction, so a command can be mapped back into the form model.
            CreateMap<Pelbefen.Web.Console.Models.CMDB.AssetCIType.AssetCITypeVM, Pelbefen.Web.DTO.CMDB.AssetCIType.Commands.CreateAssetCITypeCommand>()
           .ForPath(dest => dest.ParentId, opts => opts.MapFrom(src => src.ParentId))
           .ForPath(dest => dest.UniqueIdentifier, opts => opts.MapFrom(src => src.UniqueIdentifier))
           .ForPath(dest => dest.TitlePattern, opts => opts.MapFrom(src => src.TitlePattern))
           .ReverseMap();

            // The update command uses the same three explicit members as the create command. Id is
            // not listed, so the update command receives it only through a member named Id that
            // matches the view model's by convention.
            CreateMap<Pelbefen.Web.Console.Models.CMDB.AssetCIType.AssetCITypeVM, Pelbefen.Web.DTO.CMDB.AssetCIType.Commands.UpdateAssetCITypeCommand>()
               .ForPath(dest => dest.ParentId, opts => opts.MapFrom(src => src.ParentId))
               .ForPath(dest => dest.UniqueIdentifier, opts => opts.MapFrom(src => src.UniqueIdentifier))
               .ForPath(dest => dest.TitlePattern, opts => opts.MapFrom(src => src.TitlePattern))
               .ReverseMap();

            // Prefix DTOs become AssetCITypePrefixVM by matching names, in this direction only. No
            // ReverseMap is chained here, so going from the view model to the read DTO needs
            // another registration. The next map registers the way to the creation DTO.
            CreateMap<Pelbefen.Web.DTO.CMDB.AssetCIType.AssetCITypePrefixDto, Pelbefen.Web.Console.Models.CMDB.AssetCIType.AssetCITypePrefixVM>();
            // AssetCITypePrefixVM maps to AssetCITypePrefixForCreationDto by name, and ReverseMap
            // adds the other direction. No member is configured, so each destination member has to
            // find a source member with the same name.
            CreateMap<Pelbefen.Web.Console.Models.CMDB.AssetCIType.AssetCITypePrefixVM, Pelbefen.Web.DTO.CMDB.AssetCIType.AssetCITypePrefixForCreationDto>().ReverseMap();

            #endregion

            #region CMDB ConfigurationItem Data
            // The type title, the attribute definitions and the network inventory are filled by
            // the caller.
            CreateMap<Pelbefen.Web.DTO.CMDB.Asset.AssetDto, Pelbefen.Web.Console.Models.CMDB.Asset.AssetVM>()
                .ForMember(dest => dest.AssetCITypeTitle, opts => opts.Ignore())
                .ForMember(dest => dest.AttributeDefinitions, opts => opts.Ignore())
                .ForMember(dest => dest.ModifiedByTitle, opts => opts.Ignore())
                .ForMember(dest => dest.CreatedByTitle, opts => opts.Ignore())
                .ForMember(dest => dest.NetworkInventory, opts => opts.Ignore())
                .ReverseMap();

            // An archived asset is mapped into the same AssetVM as a live one, but no members are
            // configured, unlike the AssetDto map above. Every member is matched by name, and
            // ReverseMap registers the way back to AssetArchivedDto.
            CreateMap<Pelbefen.Web.DTO.CMDB.Asset.AssetArchivedDto, Pelbefen.Web.Console.Models.CMDB.Asset.AssetVM>().ReverseMap();


            // AttributeValuesForManipulation does not come from the view model. It is read from
            // the mapping context, so the caller has to pass it through the Items of the Map call
            // under this exact key. Items is a dictionary, and its indexer throws when the key is
            // missing. Only the VM-to-command direction reads it. The configuration after
            // ReverseMap applies to the command-to-VM direction.
            CreateMap<Pelbefen.Web.Console.Models.CMDB.Asset.AssetVM, Pelbefen.Web.DTO.CMDB.Asset.Commands.CreateAssetCommand>()
            .ForMember(dest => dest.AttributeValuesForManipulation, opts => opts.MapFrom((src, dest, member, context) => context.Items["AttributeValuesForManipulation"]))
            .ReverseMap()
            .ForPath(dest => dest.OrganizationId, opts => opts.MapFrom(src => src.Organization.Id))
            .ForPath(dest => dest.AssetCITypeId, opts => opts.MapFrom(src => src.AssetCITypeId))
            .ForPath(dest => dest.Title, opts => opts.MapFrom(src => src.Title));

            // The update command has the same rule as the create map above:
            // "AttributeValuesForManipulation" must be present in the mapping context Items, or
            // mapping fails.
            CreateMap<Pelbefen.Web.Console.Models.CMDB.Asset.AssetVM, Pelbefen.Web.DTO.CMDB.Asset.Commands.UpdateAssetCommand>()
                .ForMember(dest => dest.AttributeValuesForManipulation, opts => opts.MapFrom((src, dest, member, context) => context.Items["AttributeValuesForManipulation"]))
                .ReverseMap()
                .ForPath(dest => dest.OrganizationId, opts => opts.MapFrom(src => src.Organization.Id))
                .ForPath(dest => dest.AssetCITypeId, opts => opts.MapFrom(src => src.AssetCITypeId))
                .ForPath(dest => dest.Title, opts => opts.MapFrom(src => src.Title));
            #endregion

            #region CMDB ConfigurationItem Data
            // A configuration item leaves out the same four members as an asset: the type title,
            // the attribute definitions and the two audit titles are left for the caller, and
            // everything else is copied by name. There is no NetworkInventory member to skip here.
            // ReverseMap allows the view model to be mapped back into a ConfigurationItemDto.
            CreateMap<Pelbefen.Web.DTO.CMDB.ConfigurationItem.ConfigurationItemDto, Pelbefen.Web.Console.Models.CMDB.ConfigurationItem.ConfigurationItemVM>()
                .ForMember(dest => dest.AssetCITypeTitle, opts => opts.Ignore())
                .ForMember(dest => dest.AttributeDefinitions, opts => opts.Ignore())
                .ForMember(dest => dest.ModifiedByTitle, opts => opts.Ignore())
                .ForMember(dest => dest.CreatedByTitle, opts => opts.Ignore())
                .ReverseMap();

            // An archived configuration item fills the same ConfigurationItemVM with every member
            // matched by name and nothing excluded. ReverseMap registers the way back to
            // ConfigurationItemArchivedDto.
            CreateMap<Pelbefen.Web.DTO.CMDB.ConfigurationItem.ConfigurationItemArchivedDto, Pelbefen.Web.Console.Models.CMDB.ConfigurationItem.ConfigurationItemVM>().ReverseMap();
            // The attribute values are taken from context.Items["AttributeValuesForManipulation"],
            // and the caller has to supply that key. The members set after ReverseMap apply only
            // when a command is mapped back to a view model.
            CreateMap<Pelbefen.Web.Console.Models.CMDB.ConfigurationItem.ConfigurationItemVM, Pelbefen.Web.DTO.CMDB.ConfigurationItem.Commands.CreateConfigurationItemCommand>()
            .ForMember(dest => dest.AttributeValuesForManipulation, opts => opts.MapFrom((src, dest, member, context) => context.Items["AttributeValuesForManipulation"]))
            .ReverseMap()
            .ForPath(dest => dest.OrganizationId, opts => opts.MapFrom(src => src.Organization.Id))
            .ForPath(dest => dest.AssetCITypeId, opts => opts.MapFrom(src => src.AssetCITypeId))
            .ForPath(dest => dest.TitlePattern, opts => opts.MapFrom(src => src.TitlePattern));

            // As with create, the caller supplies the attribute values through context Items under
            // "AttributeValuesForManipulation". The view model's own values are not used.
            CreateMap<Pelbefen.Web.Console.Models.CMDB.ConfigurationItem.ConfigurationItemVM, Pelbefen.Web.DTO.CMDB.ConfigurationItem.Commands.UpdateConfigurationItemCommand>()
                .ForMember(dest => dest.AttributeValuesForManipulation, opts => opts.MapFrom((src, dest, member, context) => context.Items["AttributeValuesForManipulation"]))
                .ReverseMap()
                .ForPath(dest => dest.OrganizationId, opts => opts.MapFrom(src => src.Organization.Id))
                .ForPath(dest => dest.AssetCITypeId, opts => opts.MapFrom(src => src.AssetCITypeId))
                .ForPath(dest => dest.TitlePattern, opts => opts.MapFrom(src => src.TitlePattern));
            #endregion

            #region AttributeDefinition Data
            // The value, type and dictionary members of the view model are not filled from the
            // DTO.
            CreateMap<Pelbefen.Web.DTO.CMDB.AttributeDefinition.AttributeDefinitionDto, Pelbefen.Web.Console.Models.CMDB.AttributeDefinition.AttributeDefinitionVM>()
                .ForMember(dest => dest.DefaultValue, opts => opts.Ignore())
                .ForMember(dest => dest.Values, opts => opts.Ignore())
                .ForMember(dest => dest.DataType, opts => opts.Ignore())
                .ForPath(dest => dest.Dictionary, opts => opts.Ignore())
                .ForMember(dest => dest.OrganizationName, opts => opts.Ignore())
                .ForPath(dest => dest.AttributeValuesForReferentialManipulation, opts => opts.Ignore())
                .ForPath(dest => dest.ComputedFields, opts => opts.Ignore())
                .ReverseMap();

            // This lighter view model skips only DataType, OrganizationName and
            // IsOrganizationUnitIncluded. Unlike the AttributeDefinitionVM map above,
            // DefaultValue, Values and Dictionary are not in the list, so they are copied from the
            // DTO by name wherever both sides have them. IsOrganizationUnitIncluded is ignored
            // through ForPath, which for a member one level deep has the same effect as ForMember.
            // ReverseMap registers the way back.
            CreateMap<Pelbefen.Web.DTO.CMDB.AttributeDefinition.AttributeDefinitionDto, Pelbefen.Web.Console.Models.CMDB.AttributeDefinition.AttributeDefinitionNoValidationVM>()
               .ForMember(dest => dest.DataType, opts => opts.Ignore())
               .ForMember(dest => dest.OrganizationName, opts => opts.Ignore())
               .ForPath(dest => dest.IsOrganizationUnitIncluded, opts => opts.Ignore())
               .ReverseMap();

            // A bare definition becomes a form value with all value and presentation members left
            // at their defaults. The value holders, IsFormAttribute, IsAttributeRepresentative,
            // IsVisible, IsActionAttribute, Order, OrganizationalStructure and ComputedFields are
            // not read from the definition. A value built only from this map therefore needs its
            // form flags and order set before it is used on a form. ReverseMap maps a form value
            // back into an AttributeDefinitionDto by name.
            CreateMap<Pelbefen.Web.DTO.CMDB.AttributeDefinition.AttributeDefinitionDto, Pelbefen.Web.Console.Models.CMDB.AttributeDefinition.FormAttributeValueVM>()
               .ForMember(dest => dest.Values, opts => opts.Ignore())
               .ForPath(dest => dest.DefaultValue, opts => opts.Ignore())
               .ForPath(dest => dest.IsFormAttribute, opts => opts.Ignore())
               .ForPath(dest => dest.IsAttributeRepresentative, opts => opts.Ignore())
               .ForPath(dest => dest.IsVisible, opts => opts.Ignore())
               .ForPath(dest => dest.DataType, opts => opts.Ignore())
               .ForPath(dest => dest.Dictionary, opts => opts.Ignore())
               .ForPath(dest => dest.OrganizationName, opts => opts.Ignore())
               .ForPath(dest => dest.IsActionAttribute, opts => opts.Ignore())
               .ForPath(dest => dest.OrganizationalStructure, opts => opts.Ignore())
               .ForPath(dest => dest.Order, opts => opts.Ignore())
               .ForPath(dest => dest.AttributeValuesForReferentialManipulation, opts => opts.Ignore())
               .ForPath(dest => dest.ComputedFields, opts => opts.Ignore())
               .ReverseMap();

            // AttributeDataType and the action and organisation flags are not sent from the view
            // model. When a command is mapped back, AttributeDataType fills DataType and the flags
            // are copied over.
            CreateMap<Pelbefen.Web.Console.Models.CMDB.AttributeDefinition.AttributeDefinitionVM, Pelbefen.Web.DTO.CMDB.AttributeDefinition.Commands.CreateAttributeDefinitionCommand>()
               .ForPath(dest => dest.AttributeDataType, opts => opts.Ignore())
              .ForMember(dest => dest.IsActionAttribute, opts => opts.Ignore())
              .ForMember(dest => dest.IsOrganizationUnitIncluded, opts => opts.Ignore())
              .ForPath(dest => dest.IsOrganizationalStructureMandatory, opts => opts.Ignore())
              .ReverseMap()
              .ForPath(dest => dest.DataType, opts => opts.MapFrom(src => src.AttributeDataType))
              .ForPath(dest => dest.IsActionAttribute, opts => opts.MapFrom(src => src.IsActionAttribute))
              .ForPath(dest => dest.IsOrganizationUnitIncluded, opts => opts.MapFrom(src => src.IsOrganizationUnitIncluded))
              .ForPath(dest => dest.IsOrganizationalStructureMandatory, opts => opts.MapFrom(src => src.IsOrganizationalStructureMandatory));

            // This follows the same rule as create. The data type and flags flow only from the
            // command to the view model.
            CreateMap<Pelbefen.Web.Console.Models.CMDB.AttributeDefinition.AttributeDefinitionVM, Pelbefen.Web.DTO.CMDB.AttributeDefinition.Commands.UpdateAttributeDefinitionCommand>()
               .ForPath(dest => dest.AttributeDataType, opts => opts.Ignore())
               .ForMember(dest => dest.IsActionAttribute, opts => opts.Ignore())
               .ForMember(dest => dest.IsOrganizationUnitIncluded, opts => opts.Ignore())
               .ForPath(dest => dest.IsOrganizationalStructureMandatory, opts => opts.Ignore())
               .ReverseMap()
               .ForPath(dest => dest.DataType, opts => opts.MapFrom(src => src.AttributeDataType))
              .ForPath(dest => dest.IsActionAttribute, opts => opts.MapFrom(src => src.IsActionAttribute))
              .ForPath(dest => dest.IsOrganizationUnitIncluded, opts => opts.MapFrom(src => src.IsOrganizationUnitIncluded))
              .ForPath(dest => dest.IsOrganizationalStructureMandatory, opts => opts.MapFrom(src => src.IsOrganizationalStructureMandatory));


            // ParentValue holds the relation id. Going out it becomes CIRelationId, and coming
            // back CIRelationId is put into ParentValue. Form and display members are ignored in
            // the reverse direction, so they stay at their defaults.
            CreateMap<Pelbefen.Web.Console.Models.CMDB.AttributeDefinition.FormAttributeValueVM, Pelbefen.Web.DTO.CMDB.CIRelationAttributeValue.Commands.CreateCIRelationAttributeValueCommand>()
                .ForPath(dest => dest.CIRelationId, opts => opts.MapFrom(src => src.ParentValue))
                .ReverseMap()
                .ForPath(dest => dest.OrganizationalStructure, opts => opts.Ignore())
                .ForPath(dest => dest.Order, opts => opts.Ignore())
                .ForPath(dest => dest.ParentValue, opts => opts.MapFrom(src => src.CIRelationId))
                .ForPath(dest => dest.DefaultValue, opts => opts.Ignore())
                .ForPath(dest => dest.ComputedFields, opts => opts.Ignore())
                .ForPath(dest => dest.OrganizationName, opts => opts.Ignore())
                .ForPath(dest => dest.Values, opts => opts.Ignore())
                .ForPath(dest => dest.IsFormAttribute, opts => opts.Ignore())
                .ForPath(dest => dest.IsAttributeRepresentative, opts => opts.Ignore())
                .ForPath(dest => dest.IsVisible, opts => opts.Ignore())
                .ForPath(dest => dest.IsActionAttribute, opts => opts.Ignore())
                .ForPath(dest => dest.IsOrganizationalStructureMandatory, opts => opts.Ignore());


            #endregion

            #region AssetCITypeFormAttribute Data
            // A CI type's form attribute fills the general FormAttributeVM. DefaultValue, Values,
            // DataType, Dictionary and OrganizationName are not read, so only the members of the
            // link that match by name are set. ReverseMap lets a FormAttributeVM be turned back
            // into an AssetCITypeFormAttributeDto by name.
            CreateMap<Pelbefen.Web.DTO.CMDB.AssetCITypeFormAttribute.AssetCITypeFormAttributeDto, Pelbefen.Web.Console.Models.CMDB.AttributeDefinition.FormAttributeVM>()
                  .ForMember(dest => dest.DefaultValue, opts => opts.Ignore())
                  .ForMember(dest => dest.Values, opts => opts.Ignore())
                  .ForPath(dest => dest.DataType, opts => opts.Ignore())
                  .ForMember(dest => dest.Dictionary, opts => opts.Ignore())
                 .ForMember(dest => dest.OrganizationName, opts => opts.Ignore())
                 .ReverseMap();

            // The same DTO can also fill a FormAttributeValueVM. Besides the value and type
            // members, OrganizationalStructure is skipped. No ReverseMap is chained in this
            // registration.
            CreateMap<Pelbefen.Web.DTO.CMDB.AssetCITypeFormAttribute.AssetCITypeFormAttributeDto, Pelbefen.Web.Console.Models.CMDB.AttributeDefinition.FormAttributeValueVM>()
                .ForMember(dest => dest.DefaultValue, opts => opts.Ignore())
                .ForMember(dest => dest.DataType, opts => opts.Ignore())
                .ForMember(dest => dest.Values, opts => opts.Ignore())
                .ForMember(dest => dest.Dictionary, opts => opts.Ignore())
                .ForMember(dest => dest.OrganizationalStructure, opts => opts.Ignore())
                .ForMember(dest => dest.OrganizationName, opts => opts.Ignore());


            // IsMandatory is ignored in both directions, so a value on either side never reaches
            // the other.
            CreateMap<Pelbefen.Web.Console.Models.CMDB.AttributeDefinition.FormAttributeVM, Pelbefen.Web.DTO.CMDB.AssetCITypeFormAttribute.AssetCITypeFormAttributeForCreationDto>()
              .ForMember(dest => dest.Id, opts => opts.Ignore())
              .ForPath(dest => dest.IsMandatory, opts => opts.Ignore())
              .ReverseMap()
              .ForPath(dest => dest.IsMandatory, opts => opts.Ignore());


            // The update DTO's Id is the form attribute link id, AssetCITypeFormAttributeId, not
            // the attribute's own Id.
            CreateMap<Pelbefen.Web.Console.Models.CMDB.AttributeDefinition.FormAttributeVM, Pelbefen.Web.DTO.CMDB.AssetCITypeFormAttribute.AssetCITypeFormAttributeForUpdateDto>()
           .ForMember(dest => dest.Id, opts => opts.MapFrom(src => src.AssetCITypeFormAttributeId))
           .ForPath(dest => dest.IsMandatory, opts => opts.Ignore())
           .ReverseMap()
           .ForPath(dest => dest.IsMandatory, opts => opts.Ignore());
            #endregion

            #region CIRelation Data
            // The attribute values for a new relation come only from
            // context.Items["AttributeValuesForManipulation"], and that key must be set by the
            // caller. Permit, source and target ids are copied as they are.
            CreateMap<Pelbefen.Web.Console.Models.CMDB.CIRelation.CIRelationVM, Pelbefen.Web.DTO.CMDB.CIRelation.Commands.CreateCIRelationCommand>()
            .ForMember(dest => dest.AttributeValuesForManipulation, opts => opts.MapFrom((src, dest, member, context) => context.Items["AttributeValuesForManipulation"]))
            .ForPath(dest => dest.CIRelationPermitId, opts => opts.MapFrom(src => src.CIRelationPermitId))
            .ForPath(dest => dest.SourceId, opts => opts.MapFrom(src => src.SourceId))
            .ForPath(dest => dest.TargetId, opts => opts.MapFrom(src => src.TargetId))
            .ReverseMap();

            // A relation read from the service fills only the plain members that match by name.
            // The permit object, the type list, the description, the attribute definitions, the
            // audit titles, and ProcessInstanceId, Network, Client and Resolve are all left for
            // the caller. ReverseMap lets a view model become a CIRelationDto by name. The create
            // and update command maps around this one are separate pairs with their own context
            // item rule.
            CreateMap<Pelbefen.Web.DTO.CMDB.CIRelation.CIRelationDto, Pelbefen.Web.Console.Models.CMDB.CIRelation.CIRelationVM>()
                .ForMember(dest => dest.AssetCITypes, opts => opts.Ignore())
                .ForMember(dest => dest.CIRelationPermit, opts => opts.Ignore())
                .ForMember(dest => dest.CIRelationDescription, opts => opts.Ignore())
                .ForMember(dest => dest.AttributeDefinitions, opts => opts.Ignore())
                .ForMember(dest => dest.CreatedByTitle, opts => opts.Ignore())
                .ForMember(dest => dest.ModifiedByTitle, opts => opts.Ignore())
                .ForMember(dest => dest.ProcessInstanceId, opts => opts.Ignore())
                .ForMember(dest => dest.Network, opts => opts.Ignore())
                .ForMember(dest => dest.Client, opts => opts.Ignore())
                .ForMember(dest => dest.Resolve, opts => opts.Ignore())
                .ReverseMap();

            // Forward mapping needs the context item "AttributeValuesForManipulation". The reverse
            // map ignores AttributeValuesForManipulation, so a command mapped back to a view model
            // never fills that member.
            CreateMap<Pelbefen.Web.Console.Models.CMDB.CIRelation.CIRelationVM, Pelbefen.Web.DTO.CMDB.CIRelation.Commands.UpdateCIRelationCommand>()
             .ForMember(dest => dest.AttributeValuesForManipulation, opts => opts.MapFrom((src, dest, member, context) => context.Items["AttributeValuesForManipulation"]))
             .ReverseMap()
             .ForPath(dest => dest.AttributeValuesForManipulation, opts => opts.Ignore())
             .ForPath(dest => dest.CIRelationPermitId, opts => opts.MapFrom(src => src.CIRelationPermitId))
             .ForPath(dest => dest.SourceId, opts => opts.MapFrom(src => src.SourceId))
             .ForPath(dest => dest.TargetId, opts => opts.MapFrom(src => src.TargetId));

            #endregion

            #region CIRelationPermit Data

            // The source and target CI type titles and the audit titles are left empty, so a
            // permit view model shows the values the DTO supplies by matching name but no type
            // names until they are looked up. ForMember and ForPath are mixed here, and for single
            // members they have the same effect. ReverseMap registers the way back.
            CreateMap<Pelbefen.Web.DTO.CMDB.CIRelationPermit.CIRelationPermitDto, Pelbefen.Web.Console.Models.CMDB.CIRelationPermit.CIRelationPermitVM>()
                .ForMember(dest => dest.SourceAssetCITypeTitle, opts => opts.Ignore())
                .ForPath(dest => dest.TargetAssetCITypeTitle, opts => opts.Ignore())
                .ForPath(dest => dest.ModifiedByTitle, opts => opts.Ignore())
                .ForPath(dest => dest.CreatedByTitle, opts => opts.Ignore())
                .ReverseMap();

            // Only the reverse direction is configured. From the view model to the command,
            // members are matched by name. After ReverseMap, the view model's OrganizationId is
            // read from the command's Organization.Id, and the CI type ids, the description, both
            // labels and both multiplicities are copied explicitly.
            CreateMap<Pelbefen.Web.Console.Models.CMDB.CIRelationPermit.CIRelationPermitVM, Pelbefen.Web.DTO.CMDB.CIRelationPermit.Commands.CreateCIRelationPermitCommand>()
                .ReverseMap()
                .ForPath(dest => dest.OrganizationId, opts => opts.MapFrom(src => src.Organization.Id))
                .ForPath(dest => dest.SourceAssetCITypeId, opts => opts.MapFrom(src => src.SourceAssetCITypeId))
                .ForPath(dest => dest.TargetAssetCITypeId, opts => opts.MapFrom(src => src.TargetAssetCITypeId))
                .ForPath(dest => dest.Description, opts => opts.MapFrom(src => src.Description))
                .ForPath(dest => dest.ForwardLabel, opts => opts.MapFrom(src => src.ForwardLabel))
                .ForPath(dest => dest.BackwardLabel, opts => opts.MapFrom(src => src.BackwardLabel))
                .ForPath(dest => dest.ForwardMultiplicity, opts => opts.MapFrom(src => src.ForwardMultiplicity))
                .ForPath(dest => dest.BackwardMultiplicity, opts => opts.MapFrom(src => src.BackwardMultiplicity));

            // Like the create map, with Id added to the reverse list. A command mapped back sets
            // the view model's Id, its OrganizationId from Organization.Id, the CI type ids, the
            // description, the labels and the multiplicities. Nothing is configured toward the
            // command, so a member renamed on either side is no longer sent.
            CreateMap<Pelbefen.Web.Console.Models.CMDB.CIRelationPermit.CIRelationPermitVM, Pelbefen.Web.DTO.CMDB.CIRelationPermit.Commands.UpdateCIRelationPermitCommand>()
            .ReverseMap()
            .ForPath(dest => dest.Id, opts => opts.MapFrom(src => src.Id))
           .ForPath(dest => dest.OrganizationId, opts => opts.MapFrom(src => src.Organization.Id))
           .ForPath(dest => dest.SourceAssetCITypeId, opts => opts.MapFrom(src => src.SourceAssetCITypeId))
           .ForPath(dest => dest.TargetAssetCITypeId, opts => opts.MapFrom(src => src.TargetAssetCITypeId))
           .ForPath(dest => dest.Description, opts => opts.MapFrom(src => src.Description))
           .ForPath(dest => dest.ForwardLabel, opts => opts.MapFrom(src => src.ForwardLabel))
           .ForPath(dest => dest.BackwardLabel, opts => opts.MapFrom(src => src.BackwardLabel))
           .ForPath(dest => dest.ForwardMultiplicity, opts => opts.MapFrom(src => src.ForwardMultiplicity))
           .ForPath(dest => dest.BackwardMultiplicity, opts => opts.MapFrom(src => src.BackwardMultiplicity));
            #endregion

            #region AttributeValueDto

            // Id and AttributeValueId name the same value on the two types. This rename has to
            // hold in both directions, or updates would address the wrong value row. ParentValue
            // is not carried forward, and OrganizationalStructure is not restored on the way back.
            CreateMap<Pelbefen.Web.DTO.CMDB.AttributeDefinition.AttributeValueDto, Pelbefen.Web.DTO.CMDB.AttributeDefinition.AttributeValueForManipulationDto>()
                .ForMember(dest => dest.AttributeValueId, opts => opts.MapFrom(src => src.Id))
                .ForMember(dest => dest.AttributeDefinitionId, opts => opts.MapFrom(src => src.AttributeDefinitionId))
                .ForPath(dest => dest.ParentValue, opts => opts.Ignore())
                .ReverseMap()
                .ForMember(dest => dest.OrganizationalStructure, opts => opts.Ignore())
                .ForMember(dest => dest.Id, opts => opts.MapFrom(src => src.AttributeValueId));

            // The default value, the allowed values, the data type and the dictionary are read
            // from the nested AttributeDefinition. A value whose AttributeDefinition is null gets
            // these members left empty, not taken from anywhere else.
            CreateMap<Pelbefen.Web.DTO.CMDB.AttributeDefinition.AttributeValueDto, Pelbefen.Web.Console.Models.CMDB.Asset.AssetAttributeValueVM>()
                .ForMember(dest => dest.DefaultValue, opts => opts.MapFrom(src => src.AttributeDefinition.DefaultValue))
                .ForMember(dest => dest.Values, opts => opts.MapFrom(src => src.AttributeDefinition.Values))
                .ForMember(dest => dest.AttributeValueId, opts => opts.MapFrom(src => src.Id))
                .ForMember(dest => dest.DataType, opts => opts.MapFrom(src => src.AttributeDefinition.DataType))
                .ForMember(dest => dest.Dictionary, opts => opts.MapFrom(src => src.AttributeDefinition.Dictionary))
                .ReverseMap()
                .ForPath(dest => dest.OrganizationalStructure, opts => opts.Ignore());

            // When mapping back, the whole form value is mapped into AttributeDefinition, so the
            // definition is rebuilt from the same object that holds the value.
            CreateMap<Pelbefen.Web.DTO.CMDB.AttributeDefinition.AttributeValueDto, Pelbefen.Web.Console.Models.CMDB.AttributeDefinition.FormAttributeValueVM>()
                .ForMember(dest => dest.DataType, opts => opts.MapFrom(src => src.AttributeDefinition.DataType))
                .ForMember(dest => dest.AttributeDefinition, opts => opts.MapFrom(src => src.AttributeDefinition))
                .ReverseMap()
                .ForPath(dest => dest.AttributeDefinition, opts => opts.MapFrom(src => src));

            // ParentValue carries the asset id: it becomes AssetId going out, and AssetId becomes
            // ParentValue coming back. When mapping back, AttributeValueId is written into both
            // AttributeValueId and AssetAttributeValueId.
            CreateMap<Pelbefen.Web.Console.Models.CMDB.AttributeDefinition.FormAttributeVM, Pelbefen.Web.DTO.CMDB.AssetAttributeValue.AssetAttributeValueForManipulationDto>()
           .ForMember(dest => dest.AttributeValueId, opts => opts.MapFrom(src => src.AssetAttributeValueId))
          .ForPath(dest => dest.AssetId, opts => opts.MapFrom(src => src.ParentValue))
           .ReverseMap()
           .ForPath(dest => dest.ParentValue, opts => opts.MapFrom(src => src.AssetId))
           .ForMember(dest => dest.AttributeValueId, opts => opts.MapFrom(src => src.AttributeValueId))
           .ForMember(dest => dest.AssetAttributeValueId, opts => opts.MapFrom(src => src.AttributeValueId));

            // ParentValue is sent in the manipulation DTO but ignored when mapping back, so the
            // view model keeps whatever it had.
            CreateMap<Pelbefen.Web.Console.Models.CMDB.AttributeDefinition.FormAttributeValueVM, Pelbefen.Web.DTO.CMDB.AttributeDefinition.AttributeValueForManipulationDto>()
             .ForMember(dest => dest.AttributeValueId, opts => opts.MapFrom(src => src.AttributeValueId))
            .ForPath(dest => dest.ParentValue, opts => opts.MapFrom(src => src.ParentValue))
            .ReverseMap()
            .ForPath(dest => dest.ParentValue, opts => opts.Ignore())
            .ForMember(dest => dest.AttributeValueId, opts => opts.MapFrom(src => src.AttributeValueId));

            // As with create, the relation id travels in ParentValue. When the command is mapped
            // back, only value data is restored and the definition metadata is not.
            CreateMap<Pelbefen.Web.Console.Models.CMDB.AttributeDefinition.FormAttributeValueVM, Pelbefen.Web.DTO.CMDB.CIRelationAttributeValue.Commands.UpdateCIRelationAttributeValueCommand>()
                .ForPath(dest => dest.CIRelationId, opts => opts.MapFrom(src => src.ParentValue))
                .ReverseMap()
                .ForPath(dest => dest.ParentValue, opts => opts.MapFrom(src => src.CIRelationId))
                .ForPath(dest => dest.DefaultValue, opts => opts.Ignore())
                .ForPath(dest => dest.ComputedFields, opts => opts.Ignore())
                .ForPath(dest => dest.OrganizationName, opts => opts.Ignore())
                .ForPath(dest => dest.Values, opts => opts.Ignore())
                .ForPath(dest => dest.IsFormAttribute, opts => opts.Ignore())
                .ForPath(dest => dest.IsAttributeRepresentative, opts => opts.Ignore())
                .ForPath(dest => dest.IsVisible, opts => opts.Ignore())
                .ForPath(dest => dest.DataType, opts => opts.Ignore())                
                .ForPath(dest => dest.Dictionary, opts => opts.Ignore())
                .ForPath(dest => dest.IsActionAttribute, opts => opts.Ignore())
                .ForPath(dest => dest.IsOrganizationalStructureMandatory, opts => opts.Ignore())
                .ForPath(dest => dest.OrganizationalStructure, opts => opts.Ignore());
            #endregion

            #endregion
            #region Settings Services

            #region Settings Data
            // SupportedPlatformsAsString, Status, CreatedOn and the audit titles are not read from
            // the DTO, so CreatedOn and Status keep their defaults after mapping until the caller
            // sets them. All other members are matched by name, and ReverseMap registers the way
            // back to ProductDto.
            CreateMap<Pelbefen.Web.DTO.Product.ProductDto, Pelbefen.Web.Console.Models.Product.ProductVM>()
                .ForMember(dest => dest.SupportedPlatformsAsString, opts => opts.Ignore())
                .ForMember(dest => dest.CreatedOn, opts => opts.Ignore())
                .ForMember(dest => dest.Status, opts => opts.Ignore())
                .ForMember(dest => dest.ModifiedByTitle, opts => opts.Ignore())
                .ForMember(dest => dest.CreatedByTitle, opts => opts.Ignore()).ReverseMap();

            // The data source list and its text form, DataSourcesAsString, are not copied into the
            // view model, so both hold their defaults after mapping. The audit titles are left out
            // as well. ReverseMap is also chained, and the separate map that follows configures
            // the view model to DTO direction through GetDataSources().
            CreateMap<Pelbefen.Web.DTO.CMDB.DataSource.DataSourcesDto, Pelbefen.Web.Console.Models.CMDB.DataSource.SynchronizationConfig.DataSourcesVM>()
               .ForMember(dest => dest.DataSources, opts => opts.Ignore())
               .ForMember(dest => dest.DataSourcesAsString, opts => opts.Ignore())
               .ForMember(dest => dest.CreatedByTitle, opts => opts.Ignore())
               .ForMember(dest => dest.ModifiedByTitle, opts => opts.Ignore())
               .ReverseMap();

            // DataSources is computed by GetDataSources() on the view model and not copied as a
            // member. The audit titles are not sent.
            CreateMap<Pelbefen.Web.Console.Models.CMDB.DataSource.SynchronizationConfig.DataSourcesVM, Pelbefen.Web.DTO.CMDB.DataSource.DataSourcesDto>()
               .ForPath(dest => dest.DataSources, opts => opts.MapFrom(src => src.GetDataSources()))
               .ForMember(dest => dest.CreatedByTitle, opts => opts.Ignore())
               .ForMember(dest => dest.ModifiedByTitle, opts => opts.Ignore())
               ;

            // The repeated Ignore calls all name SourceValue, so SourceValue is the only member
            // left out. Every other member of the pair is copied by name. ReverseMap maps a pair
            // view model back into the DTO by name.
            CreateMap<Pelbefen.Web.DTO.CMDB.DataSource.DataSourceAttributePairDto, Pelbefen.Web.Console.Models.CMDB.DataSource.SynchronizationConfig.DataSourceAttributePairVM>()
               .ForMember(dest => dest.SourceValue, opts => opts.Ignore())
               .ForMember(dest => dest.SourceValue, opts => opts.Ignore())
               .ForMember(dest => dest.SourceValue, opts => opts.Ignore())
               .ForMember(dest => dest.SourceValue, opts => opts.Ignore())
               .ForMember(dest => dest.SourceValue, opts => opts.Ignore())
               .ReverseMap();

            // The parent values, the first and second properties and the values are filled outside
            // the mapper.
            CreateMap<Pelbefen.Web.DTO.CMDB.DataSource.DataSourceAttributeRelationCIPairDto, Pelbefen.Web.Console.Models.CMDB.DataSource.SynchronizationConfig.DataSourceAttributeRelationCIPairVM>()
               .ForPath(dest => dest.SourceParentValue, opts => opts.Ignore())
               .ForPath(dest => dest.TargetParentValue, opts => opts.Ignore())
               .ForPath(dest => dest.SourceFirstProperty, opts => opts.Ignore())
               .ForPath(dest => dest.TargetFirstProperty, opts => opts.Ignore())
               .ForPath(dest => dest.SourceSecondProperty, opts => opts.Ignore())
               .ForPath(dest => dest.TargetSecondProperty, opts => opts.Ignore())
               .ForPath(dest => dest.SourceValue, opts => opts.Ignore())
               .ForPath(dest => dest.TargetValue, opts => opts.Ignore())
               .ReverseMap();

            // On the way out, the parent, property and plain values are all ignored, so only the
            // remaining matched members are sent.
            CreateMap<Pelbefen.Web.Console.Models.CMDB.DataSource.SynchronizationConfig.DataSourceAttributeRelationCIPairVM, Pelbefen.Web.DTO.CMDB.DataSource.DataSourceAttributeRelationCIPairDto>()
                .ForPath(dest => dest.SourceParentValue, opts => opts.Ignore())
                .ForPath(dest => dest.TargetParentValue, opts => opts.Ignore())
                .ForPath(dest => dest.SourceFirstPropertyValue, opts => opts.Ignore())
                .ForPath(dest => dest.TargetFirstPropertyValue, opts => opts.Ignore())
                .ForPath(dest => dest.SourceSecondPropertyValue, opts => opts.Ignore())
                .ForPath(dest => dest.TargetSecondPropertyValue, opts => opts.Ignore())
                .ForPath(dest => dest.SourceValue, opts => opts.Ignore())
                .ForPath(dest => dest.TargetValue, opts => opts.Ignore())
             ;

            // The audit titles and UserGroupsAsString are excluded, everything else is matched by
            // name, and ReverseMap is chained. UserGroups is not configured in this registration,
            // so here it is filled only by a DTO member named UserGroups.
            CreateMap<Pelbefen.Web.DTO.Settings.Dictionary.DictionaryValueDto, Pelbefen.Web.Console.Models.Settings.DirectoryDefinition.DictionaryValueVM>()
                .ForMember(dest => dest.CreatedByTitle, opts => opts.Ignore())
                .ForMember(dest => dest.ModifiedByTitle, opts => opts.Ignore())
                .ForMember(dest => dest.UserGroupsAsString, opts => opts.Ignore()).ReverseMap();

            // UserGroups is built from the UserConditionalGroupId of each conditional group link.
            // An empty link list gives an empty list.
            CreateMap<Pelbefen.Web.DTO.Settings.Dictionary.DictionaryValueDto, Pelbefen.Web.Console.Models.Settings.DirectoryDefinition.DictionaryValueVM>()
                .ForMember(dest => dest.CreatedByTitle, opts => opts.Ignore())
                .ForMember(dest => dest.ModifiedByTitle, opts => opts.Ignore())
                .ForPath(dest => dest.UserGroupsAsString, opts => opts.Ignore())
                .ForPath(dest => dest.UserGroups, opts => opts.MapFrom(src => src.DictionaryValueUserConditionalGroups.Select(p => p.UserConditionalGroupId).ToList()));

            // The group links are not rebuilt from the view model, so the DTO sent back has no
            // DictionaryValueUserConditionalGroups.
            CreateMap<Pelbefen.Web.Console.Models.Settings.DirectoryDefinition.DictionaryValueVM, Pelbefen.Web.DTO.Settings.Dictionary.DictionaryValueDto>()
               .ForPath(dest => dest.DictionaryValueUserConditionalGroups, opts => opts.Ignore());


            // The client secret and the mail server password are not copied into the view model,
            // so a form built from a stored configuration starts with these fields empty.
            CreateMap<Pelbefen.Web.DTO.Settings.NetworkDefinition.MailboxConfigurationDto, Pelbefen.Web.Console.Models.Settings.Mailboxes.MicrosoftOAuthClassicMailboxConfigurationVM>()
                .ForPath(dest => dest.ClientSecret, opts => opts.Ignore())
                .ForPath(dest => dest.MailServerPassword, opts => opts.Ignore())
                .ForMember(dest => dest.ParametersAsJson, opts => opts.Ignore());

            // ClientSecret is never copied from the DTO into this view model.
            CreateMap<Pelbefen.Web.DTO.Settings.NetworkDefinition.MailboxConfigurationDto, Pelbefen.Web.Console.Models.Settings.Mailboxes.MicrosoftGraphMailboxConfigurationVM>()
                .ForPath(dest => dest.ClientSecret, opts => opts.Ignore());

            // ClientSecret from the create command is not copied into the configuration DTO.
            CreateMap<Pelbefen.Web.DTO.Settings.MailboxConfiguration.Commands.CreateMailboxConfigurationCommand, Pelbefen.Web.DTO.Settings.NetworkDefinition.MailboxConfigurationDto>()
            .ForPath(dest => dest.ClientSecret, opts => opts.Ignore());

            // An update command is copied into a configuration DTO by name, with ClientSecret kept
            // out exactly as for the create command above. The DTO built from an update command
            // never holds the secret, so the secret has to be read from the command itself.
            CreateMap<Pelbefen.Web.DTO.Settings.MailboxConfiguration.Commands.UpdateMailboxConfigurationCommand, Pelbefen.Web.DTO.Settings.NetworkDefinition.MailboxConfigurationDto>()
            .ForPath(dest => dest.ClientSecret, opts => opts.Ignore());

            // Role mappings that have no UserRoleId are left out of the command instead of being
            // sent with an empty role. Example: three rows where one has a null role produce two
            // DTO entries. The escalation default is taken from Path, while the other defaults are
            // taken from ObjectId. The four group collections are not sent by this map.
            CreateMap<Pelbefen.Web.Console.Models.Settings.DirectoryServiceSynchronizationConfigurationVM, Pelbefen.Web.DTO.Settings.ActiveDirectorySynchronizationConfiguration.Commands.CreateActiveDirectorySynchronizationConfigurationCommand>()
               .ForPath(dest => dest.SupportGroups, opts => opts.Ignore())
               .ForPath(dest => dest.PrivledgedGroups, opts => opts.Ignore())
               .ForPath(dest => dest.OrganizationGroups, opts => opts.Ignore())
               .ForPath(dest => dest.RelationshipGroups, opts => opts.Ignore())
               .ForPath(dest => dest.DefaultIssueCategoryGroupId, opts => opts.MapFrom(src => src.DefaultIssueCategory.ObjectId))
               .ForPath(dest => dest.DefaultIssuePriorityGroupId, opts => opts.MapFrom(src => src.DefaultIssuePriority.ObjectId))
               .ForPath(dest => dest.DefaultIssueEscalationGroupId, opts => opts.MapFrom(src => src.DefaultIssueEscalation.Path))
               .ForPath(dest => dest.DefaultAssetCITypeId, opts => opts.MapFrom(src => src.DefaultAssetCIType.ObjectId))
               .ForPath(dest => dest.DefaultCITypeId, opts => opts.MapFrom(src => src.DefaultCIType.ObjectId))
               .ForPath(dest => dest.UserGroupDefaultRoleMapping, opts => opts.MapFrom(src => src.UserGroupDefaultRoleMapping.Where(p => p.UserRoleId.HasValue).Select(p => new UserGroupDefaultRoleMappingDto { Catalog = p.Catalog, UserGroupPath = p.UserGroupPath, UserRoleId = p.UserRoleId.Value }).ToList()))
               ;

            // The update command follows the same rules as create. Rows without a role are
            // dropped, escalation is read from Path, and the other defaults are read from
            // ObjectId.
            CreateMap<Pelbefen.Web.Console.Models.Settings.DirectoryServiceSynchronizationConfigurationVM, Pelbefen.Web.DTO.Settings.ActiveDirectorySynchronizationConfiguration.Commands.UpdateActiveDirectorySynchronizationConfigurationCommand>()
                .ForPath(dest => dest.SupportGroups, opts => opts.Ignore())
                .ForPath(dest => dest.PrivledgedGroups, opts => opts.Ignore())
                .ForPath(dest => dest.OrganizationGroups, opts => opts.Ignore())
                .ForPath(dest => dest.RelationshipGroups, opts => opts.Ignore())
                .ForPath(dest => dest.DefaultIssueCategoryGroupId, opts => opts.MapFrom(src => src.DefaultIssueCategory.ObjectId))
                .ForPath(dest => dest.DefaultIssuePriorityGroupId, opts => opts.MapFrom(src => src.DefaultIssuePriority.ObjectId))
                .ForPath(dest => dest.DefaultIssueEscalationGroupId, opts => opts.MapFrom(src => src.DefaultIssueEscalation.Path))
                .ForPath(dest => dest.DefaultAssetCITypeId, opts => opts.MapFrom(src => src.DefaultAssetCIType.ObjectId))
                .ForPath(dest => dest.DefaultCITypeId, opts => opts.MapFrom(src => src.DefaultCIType.ObjectId))
                .ForPath(dest => dest.UserGroupDefaultRoleMapping, opts => opts.MapFrom(src => src.UserGroupDefaultRoleMapping.Where(p => p.UserRoleId.HasValue).Select(p => new UserGroupDefaultRoleMappingDto { Catalog = p.Catalog, UserGroupPath = p.UserGroupPath, UserRoleId = p.UserRoleId.Value }).ToList()))
                ;

            // In the reverse direction, the selector objects, the group collections and the role
            // mappings are ignored. A command mapped back to a view model therefore leaves them at
            // their defaults, and they have to be filled some other way.
            CreateMap<Pelbefen.Web.Console.Models.Settings.DirectoryServiceSynchronizationConfigurationVM, Pelbefen.Web.DTO.Settings.ActiveDirectorySynchronizationConfiguration.Commands.CreateActiveDirectorySynchronizationConfigurationCommand>()
            .ForPath(dest => dest.SupportGroups, opts => opts.Ignore())
            .ForPath(dest => dest.PrivledgedGroups, opts => opts.Ignore())
            .ForPath(dest => dest.OrganizationGroups, opts => opts.Ignore())
            .ForPath(dest => dest.RelationshipGroups, opts => opts.Ignore())
            .ForPath(dest => dest.DefaultIssueCategoryGroupId, opts => opts.MapFrom(src => src.DefaultIssueCategory.ObjectId))
            .ForPath(dest => dest.DefaultIssuePriorityGroupId, opts => opts.MapFrom(src => src.DefaultIssuePriority.ObjectId))
            .ForPath(dest => dest.DefaultIssueEscalationGroupId, opts => opts.MapFrom(src => src.DefaultIssueEscalation.Path))
            .ForPath(dest => dest.DefaultAssetCITypeId, opts => opts.MapFrom(src => src.DefaultAssetCIType.ObjectId))
            .ForPath(dest => dest.DefaultCITypeId, opts => opts.MapFrom(src => src.DefaultCIType.ObjectId))
            .ForPath(dest => dest.UserGroupDefaultRoleMapping, opts => opts.MapFrom(src => src.UserGroupDefaultRoleMapping.Where(p => p.UserRoleId.HasValue).Select(p => new UserGroupDefaultRoleMappingDto { Catalog = p.Catalog, UserGroupPath = p.UserGroupPath, UserRoleId = p.UserRoleId.Value }).ToList()))
            .ReverseMap()
            .ForPath(dest => dest.DefaultIssueCategory, opts => opts.Ignore())
            .ForPath(dest => dest.DefaultIssuePriority, opts => opts.Ignore())
            .ForPath(dest => dest.DefaultIssueEscalation, opts => opts.Ignore())
            .ForPath(dest => dest.DefaultAssetCIType, opts => opts.Ignore())
            .ForPath(dest => dest.DefaultCIType, opts => opts.Ignore())
            .ForPath(dest => dest.SupportGroups, opts => opts.Ignore())
            .ForPath(dest => dest.PrivledgedGroups, opts => opts.Ignore())
            .ForPath(dest => dest.OrganizationGroups, opts => opts.Ignore())
            .ForPath(dest => dest.RelationshipGroups, opts => opts.Ignore())
            .ForPath(dest => dest.UserGroupDefaultRoleMapping, opts => opts.Ignore());


            // ForPath on a nested member such as DefaultIssueCategory.ObjectId creates the
            // intermediate object when it is needed, so each selector is built with only its id
            // set. The escalation group id goes into Path, not ObjectId, to match the direction
            // from the view model to the command. Every mapping row is copied, including ones
            // whose UserRoleId is null.
            CreateMap<Pelbefen.Web.DTO.Settings.ActiveDirectorySynchronizationConfiguration.DirectoryServiceSynchronizationConfigurationDto, Pelbefen.Web.Console.Models.Settings.DirectoryServiceSynchronizationConfigurationVM>()
                .ForMember(dest => dest.OrganizationName, opts => opts.Ignore())
                .ForMember(dest => dest.OrganizationGroupsMapping, opts => opts.Ignore())
                .ForMember(dest => dest.SupportGroupsMapping, opts => opts.Ignore())
                .ForMember(dest => dest.RelationshipGroupsMapping, opts => opts.Ignore())
                .ForMember(dest => dest.PrivilegedGroupsMapping, opts => opts.Ignore())
                .ForPath(dest => dest.DefaultIssueCategory.ObjectId, opts => opts.MapFrom(src => src.DefaultIssueCategoryGroupId))
                .ForPath(dest => dest.DefaultIssueCategoryAsString, opts => opts.Ignore())
                .ForPath(dest => dest.DefaultIssuePriority.ObjectId, opts => opts.MapFrom(src => src.DefaultIssuePriorityGroupId))
                .ForPath(dest => dest.DefaultIssuePriorityAsString, opts => opts.Ignore())
                .ForPath(dest => dest.DefaultIssueEscalation.Path, opts => opts.MapFrom(src => src.DefaultIssueEscalationGroupId))
                .ForPath(dest => dest.DefaultIssueEscalationAsString, opts => opts.Ignore())
                .ForPath(dest => dest.DefaultAssetCIType.ObjectId, opts => opts.MapFrom(src => src.DefaultAssetCITypeId))
                .ForPath(dest => dest.DefaultAssetCITypeAsString, opts => opts.Ignore())
                .ForPath(dest => dest.DefaultCIType.ObjectId, opts => opts.MapFrom(src => src.DefaultCITypeId))
                .ForPath(dest => dest.DefaultCITypeAsString, opts => opts.Ignore())
                .ForPath(dest => dest.UserGroupDefaultRoleMapping, opts => opts.MapFrom(src => src.UserGroupDefaultRoleMapping.Select(p => new UserGroupDefaultRoleMappingVM { Catalog = p.Catalog, UserGroupPath = p.UserGroupPath, UserRoleId = p.UserRoleId }).ToList()))
                ;
            // The group-mapping lists and the display strings are filled outside AutoMapper. Only
            // the ids are restored here.
            CreateMap<Pelbefen.Web.DTO.Settings.ActiveDirectorySynchronizationConfiguration.DirectoryServiceSynchronizationConfigurationDto, Pelbefen.Web.Console.Models.Settings.DirectoryServiceSynchronizationConfigurationVM>()
                .ForMember(dest => dest.OrganizationName, opts => opts.Ignore())
                .ForMember(dest => dest.RelationshipGroupsMapping, opts => opts.Ignore())
                .ForMember(dest => dest.SupportGroupsMapping, opts => opts.Ignore())
                .ForMember(dest => dest.PrivilegedGroupsMapping, opts => opts.Ignore())
                .ForMember(dest => dest.OrganizationGroupsMapping, opts => opts.Ignore())
                .ForPath(dest => dest.DefaultIssueCategory.ObjectId, opts => opts.MapFrom(src => src.DefaultIssueCategoryGroupId))
                .ForPath(dest => dest.DefaultIssueCategoryAsString, opts => opts.Ignore())
                .ForPath(dest => dest.DefaultIssuePriority.ObjectId, opts => opts.MapFrom(src => src.DefaultIssuePriorityGroupId))
                .ForPath(dest => dest.DefaultIssuePriorityAsString, opts => opts.Ignore())
                .ForPath(dest => dest.DefaultIssueEscalation.Path, opts => opts.MapFrom(src => src.DefaultIssueEscalationGroupId))
                .ForPath(dest => dest.DefaultIssueEscalationAsString, opts => opts.Ignore())
                .ForPath(dest => dest.DefaultAssetCIType.ObjectId, opts => opts.MapFrom(src => src.DefaultAssetCITypeId))
                .ForPath(dest => dest.DefaultAssetCITypeAsString, opts => opts.Ignore())
                .ForPath(dest => dest.DefaultCIType.ObjectId, opts => opts.MapFrom(src => src.DefaultCITypeId))
                .ForPath(dest => dest.DefaultCITypeAsString, opts => opts.Ignore())
                .ForPath(dest => dest.UserGroupDefaultRoleMapping, opts => opts.MapFrom(src => src.UserGroupDefaultRoleMapping.Select(p => new UserGroupDefaultRoleMappingVM { Catalog = p.Catalog, UserGroupPath = p.UserGroupPath, UserRoleId = p.UserRoleId }).ToList()))
                ;

            // Role rows without a UserRoleId are not sent. Collections of groups are ignored.
            CreateMap<Pelbefen.Web.Console.Models.Settings.DirectoryServiceSynchronizationConfigurationVM, Pelbefen.Web.DTO.Settings.ActiveDirectorySynchronizationConfiguration.Commands.UpdateActiveDirectorySynchronizationConfigurationCommand>()
                .ForPath(dest => dest.SupportGroups, opts => opts.Ignore())
                .ForPath(dest => dest.PrivledgedGroups, opts => opts.Ignore())
                .ForPath(dest => dest.OrganizationGroups, opts => opts.Ignore())
                .ForPath(dest => dest.RelationshipGroups, opts => opts.Ignore())
                .ForPath(dest => dest.DefaultIssueCategoryGroupId, opts => opts.MapFrom(src => src.DefaultIssueCategory.ObjectId))
                .ForPath(dest => dest.DefaultIssuePriorityGroupId, opts => opts.MapFrom(src => src.DefaultIssuePriority.ObjectId))
                .ForPath(dest => dest.DefaultIssueEscalationGroupId, opts => opts.MapFrom(src => src.DefaultIssueEscalation.Path))
                .ForPath(dest => dest.DefaultAssetCITypeId, opts => opts.MapFrom(src => src.DefaultAssetCIType.ObjectId))
                .ForPath(dest => dest.DefaultCITypeId, opts => opts.MapFrom(src => src.DefaultCIType.ObjectId))
                .ForPath(dest => dest.UserGroupDefaultRoleMapping, opts => opts.MapFrom(src => src.UserGroupDefaultRoleMapping.Where(p => p.UserRoleId.HasValue).Select(p => new UserGroupDefaultRoleMappingDto { Catalog = p.Catalog, UserGroupPath = p.UserGroupPath, UserRoleId = p.UserRoleId.Value }).ToList()))
              ;

            // After ReverseMap, both the group collections and the *GroupsMapping members are
            // ignored. A command turned back into a view model therefore has no group data at all.
            CreateMap<Pelbefen.Web.Console.Models.Settings.DirectoryServiceSynchronizationConfigurationVM, Pelbefen.Web.DTO.Settings.ActiveDirectorySynchronizationConfiguration.Commands.UpdateActiveDirectorySynchronizationConfigurationCommand>()
            .ForPath(dest => dest.SupportGroups, opts => opts.Ignore())
            .ForPath(dest => dest.PrivledgedGroups, opts => opts.Ignore())
            .ForPath(dest => dest.OrganizationGroups, opts => opts.Ignore())
            .ForPath(dest => dest.RelationshipGroups, opts => opts.Ignore())
            .ForPath(dest => dest.DefaultIssueCategoryGroupId, opts => opts.MapFrom(src => src.DefaultIssueCategory.ObjectId))
            .ForPath(dest => dest.DefaultIssuePriorityGroupId, opts => opts.MapFrom(src => src.DefaultIssuePriority.ObjectId))
            .ForPath(dest => dest.DefaultIssueEscalationGroupId, opts => opts.MapFrom(src => src.DefaultIssueEscalation.Path))
            .ForPath(dest => dest.DefaultAssetCITypeId, opts => opts.MapFrom(src => src.DefaultAssetCIType.ObjectId))
            .ForPath(dest => dest.DefaultCITypeId, opts => opts.MapFrom(src => src.DefaultCIType.ObjectId))
            .ForPath(dest => dest.UserGroupDefaultRoleMapping, opts => opts.MapFrom(src => src.UserGroupDefaultRoleMapping.Where(p => p.UserRoleId.HasValue).Select(p => new UserGroupDefaultRoleMappingDto { Catalog = p.Catalog, UserGroupPath = p.UserGroupPath, UserRoleId = p.UserRoleId.Value }).ToList()))
             .ReverseMap()
            .ForPath(dest => dest.DefaultIssueCategory, opts => opts.Ignore())
            .ForPath(dest => dest.DefaultIssuePriority, opts => opts.Ignore())
            .ForPath(dest => dest.DefaultIssueEscalation, opts => opts.Ignore())
            .ForPath(dest => dest.DefaultAssetCIType, opts => opts.Ignore())
            .ForPath(dest => dest.DefaultCIType, opts => opts.Ignore())
            .ForPath(dest => dest.SupportGroups, opts => opts.Ignore())
            .ForPath(dest => dest.PrivledgedGroups, opts => opts.Ignore())
            .ForPath(dest => dest.OrganizationGroups, opts => opts.Ignore())
            .ForPath(dest => dest.RelationshipGroups, opts => opts.Ignore())
            .ForPath(dest => dest.UserGroupDefaultRoleMapping, opts => opts.Ignore()
            )
            .ForPath(dest => dest.SupportGroupsMapping, opts => opts.Ignore())
            .ForPath(dest => dest.OrganizationGroupsMapping, opts => opts.Ignore())
            .ForPath(dest => dest.RelationshipGroupsMapping, opts => opts.Ignore())
            .ForPath(dest => dest.PrivilegedGroupsMapping, opts => opts.Ignore())
            ;
            // The role mapping keeps only rows with a UserRoleId. Value is read only after
            // HasValue has been checked, so the null rows cannot throw here.
            CreateMap<Pelbefen.Web.Console.Models.Settings.DirectoryServiceSynchronizationConfigurationVM, Pelbefen.Web.DTO.Settings.ActiveDirectorySynchronizationConfiguration.Commands.CreateActiveDirectorySynchronizationConfigurationCommand>()
                .ForPath(dest => dest.SupportGroups, opts => opts.Ignore())
                .ForPath(dest => dest.PrivledgedGroups, opts => opts.Ignore())
                .ForPath(dest => dest.OrganizationGroups, opts => opts.Ignore())
                .ForPath(dest => dest.RelationshipGroups, opts => opts.Ignore())
                .ForPath(dest => dest.DefaultIssueCategoryGroupId, opts => opts.MapFrom(src => src.DefaultIssueCategory.ObjectId))
                .ForPath(dest => dest.DefaultIssuePriorityGroupId, opts => opts.MapFrom(src => src.DefaultIssuePriority.ObjectId))
                .ForPath(dest => dest.DefaultIssueEscalationGroupId, opts => opts.MapFrom(src => src.DefaultIssueEscalation.Path))
                .ForPath(dest => dest.DefaultAssetCITypeId, opts => opts.MapFrom(src => src.DefaultAssetCIType.ObjectId))
                .ForPath(dest => dest.DefaultCITypeId, opts => opts.MapFrom(src => src.DefaultCIType.ObjectId))
                .ForPath(dest => dest.UserGroupDefaultRoleMapping, opts => opts.MapFrom(src => src.UserGroupDefaultRoleMapping.Where(p => p.UserRoleId.HasValue).Select(p => new UserGroupDefaultRoleMappingDto { UserRoleId = p.UserRoleId.Value, Catalog = p.Catalog, UserGroupPath = p.UserGroupPath }).ToList()))
                ;

            // This uses the same filter: a row without a role is never part of the update command.
            CreateMap<Pelbefen.Web.Console.Models.Settings.DirectoryServiceSynchronizationConfigurationVM, Pelbefen.Web.DTO.Settings.ActiveDirectorySynchronizationConfiguration.Commands.UpdateActiveDirectorySynchronizationConfigurationCommand>()
                .ForPath(dest => dest.SupportGroups, opts => opts.Ignore())
                .ForPath(dest => dest.PrivledgedGroups, opts => opts.Ignore())
                .ForPath(dest => dest.OrganizationGroups, opts => opts.Ignore())
                .ForPath(dest => dest.RelationshipGroups, opts => opts.Ignore())
                .ForPath(dest => dest.DefaultIssueCategoryGroupId, opts => opts.MapFrom(src => src.DefaultIssueCategory.ObjectId))
                .ForPath(dest => dest.DefaultIssuePriorityGroupId, opts => opts.MapFrom(src => src.DefaultIssuePriority.ObjectId))
                .ForPath(dest => dest.DefaultIssueEscalationGroupId, opts => opts.MapFrom(src => src.DefaultIssueEscalation.Path))
                .ForPath(dest => dest.DefaultAssetCITypeId, opts => opts.MapFrom(src => src.DefaultAssetCIType.ObjectId))
                .ForPath(dest => dest.DefaultCITypeId, opts => opts.MapFrom(src => src.DefaultCIType.ObjectId))
                .ForPath(dest => dest.UserGroupDefaultRoleMapping, opts => opts.MapFrom(src => src.UserGroupDefaultRoleMapping.Where(p => p.UserRoleId.HasValue).Select(p => new UserGroupDefaultRoleMappingDto { UserRoleId = p.UserRoleId.Value, Catalog = p.Catalog, UserGroupPath = p.UserGroupPath }).ToList()))
                ;
            #endregion
            #region Translation Mapping

            // Language is cast to IconLanguages when mapping back. An enum cast does not check the
            // range, so an unknown number becomes an unnamed enum value instead of failing.
            CreateMap<Pelbefen.Web.Console.Models.Settings.Translation.TranslationInlineEntryVM, Pelbefen.Web.DTO.Settings.Translation.TranslationEntryDto>()
               .ReverseMap()
               .ForPath(dest => dest.Language, opts => opts.MapFrom(src => (Pelbefen.Shared.Domain.IconLanguages)src.Language));


            // The stored ApiResult is turned back into a result object by ApiResult.Rehydrate and
            // not mapped member by member.
            CreateMap<Pelbefen.Web.DTO.Settings.Synchronization.DirectoryServiceSynchronizationDto, Pelbefen.Web.Console.Models.Settings.DirectoryServiceSynchronizationVM>()
            .ForMember(p => p.DirectoryServiceSynchronizationResult, dest => dest.MapFrom(p => Pelbefen.Shared.DirectoryService.ApiResult.Rehydrate(p.ApiResult)));
            #endregion
            #endregion


            #region Core Services
            #region DocumentType
            // The validity dates and titles are not filled from the DTO.
            CreateMap<Pelbefen.Web.DTO.Core.Document.DocumentDto, Pelbefen.Web.Console.Models.Core.Document.DocumentVM>()
              .ForMember(dest => dest.ValidFrom, opts => opts.Ignore())
              .ForMember(dest => dest.ExpirationDate, opts => opts.Ignore())
              .ForMember(dest => dest.DocumentTypeTitle, opts => opts.Ignore())
              .ForMember(dest => dest.AttributeDefinitions, opts => opts.Ignore())
              .ForMember(dest => dest.OrganizationalStructureTitle, opts => opts.Ignore())
              .ForMember(dest => dest.OrganizationGroup, opts => opts.Ignore())
              .ForMember(dest => dest.OrganizationPersonOriginTitle, opts => opts.Ignore())
              .ReverseMap();

            // Document types map by name, except the icon picker and the icon text, which start
            // empty. ReverseMap sends a DocumentTypeVM back to a DocumentTypeDto by name. The
            // creation and update DTO maps below are separate pairs.
            CreateMap<Pelbefen.Web.DTO.Core.DocumentType.DocumentTypeDto, Pelbefen.Web.Console.Models.Core.DocumentType.DocumentTypeVM>()
              .ForMember(dest => dest.IconSelection, opts => opts.Ignore())
              .ForMember(dest => dest.IconAsString, opts => opts.Ignore())
              .ReverseMap();

            // A new document type takes ParentId and UniqueIdentifier explicitly and everything
            // else by name. Both ForMember entries name the same member on each side, so they give
            // the result the convention would give. ReverseMap adds the way back.
            CreateMap<Pelbefen.Web.Console.Models.Core.DocumentType.DocumentTypeVM, Pelbefen.Web.DTO.Core.DocumentType.DocumentTypeForCreationDto>()
            .ForMember(dest => dest.ParentId, opts => opts.MapFrom(src => src.ParentId))
            .ForMember(dest => dest.UniqueIdentifier, opts => opts.MapFrom(src => src.UniqueIdentifier))
             .ReverseMap();

            // The update DTO also takes Id from the view model, so the document type that is
            // changed is the one whose Id the form carried. The map adds no check on that Id.
            CreateMap<Pelbefen.Web.Console.Models.Core.DocumentType.DocumentTypeVM, Pelbefen.Web.DTO.Core.DocumentType.DocumentTypeForUpdateDto>()
            .ForMember(dest => dest.ParentId, opts => opts.MapFrom(src => src.ParentId))
            .ForMember(dest => dest.UniqueIdentifier, opts => opts.MapFrom(src => src.UniqueIdentifier))
            .ForMember(dest => dest.Id, opts => opts.MapFrom(src => src.Id))
             .ReverseMap();
            #endregion

            #region NotificationTemplate
            // Mapping back casts Language to IconLanguages. The attribute definitions and template
            // parameters are not copied from the DTO.
            CreateMap<Pelbefen.Web.DTO.Core.NotificationTemplate.NotificationTemplateDto, Pelbefen.Web.Console.Models.Core.NotificationTemplate.EmailTemplateParamsVM>()
            .ForMember(dest => dest.AttributeDefinitions, opts => opts.Ignore())
             .ForMember(dest => dest.NotificationTemplateParams, opts => opts.Ignore())
            .ReverseMap()
            .ForMember(dest => dest.Language, opts => opts.MapFrom(src => (Pelbefen.Shared.Domain.IconLanguages)src.Language));

            // A template read from the service fills the email recipients page by name and leaves
            // AttributeDefinitions and NotificationTemplateParams for the caller. When the page is
            // mapped back to a DTO, Language is cast to IconLanguages and the same two members are
            // skipped again, so a DTO built from this view never carries them.
            CreateMap<Pelbefen.Web.DTO.Core.NotificationTemplate.NotificationTemplateDto, Pelbefen.Web.Console.Models.Core.NotificationTemplate.EmailRecipientsVM>()
            .ForMember(dest => dest.AttributeDefinitions, opts => opts.Ignore())
             .ForMember(dest => dest.NotificationTemplateParams, opts => opts.Ignore())
            .ReverseMap()
            .ForMember(dest => dest.Language, opts => opts.MapFrom(src => (Pelbefen.Shared.Domain.IconLanguages)src.Language))
            .ForMember(dest => dest.AttributeDefinitions, opts => opts.Ignore())
            .ForMember(dest => dest.NotificationTemplateParams, opts => opts.Ignore());

            // Placeholder parameters are filled the same way. On the way back, Language is cast to
            // IconLanguages, but AttributeDefinitions and NotificationTemplateParams are not
            // ignored there. They are therefore copied into the DTO wherever the names match.
            CreateMap<Pelbefen.Web.DTO.Core.NotificationTemplate.NotificationTemplateDto, Pelbefen.Web.Console.Models.Core.NotificationTemplate.EmailPlaceholderParamsVM>()
              .ForMember(dest => dest.AttributeDefinitions, opts => opts.Ignore())
               .ForMember(dest => dest.NotificationTemplateParams, opts => opts.Ignore())
              .ReverseMap()
              .ForMember(dest => dest.Language, opts => opts.MapFrom(src => (Pelbefen.Shared.Domain.IconLanguages)src.Language));

            // For the email recipients page, the two template collections are left out in both
            // directions, and Language is cast to IconLanguages on the way back to the DTO.
            CreateMap<Pelbefen.Web.DTO.Core.NotificationTemplate.NotificationTemplateDto, Pelbefen.Web.Console.Models.Core.NotificationTemplate.EmailRecipientsVM>()
           .ForMember(dest => dest.AttributeDefinitions, opts => opts.Ignore())
           .ForMember(dest => dest.NotificationTemplateParams, opts => opts.Ignore())
            .ReverseMap()
            .ForMember(dest => dest.Language, opts => opts.MapFrom(src => (Pelbefen.Shared.Domain.IconLanguages)src.Language))
            .ForMember(dest => dest.AttributeDefinitions, opts => opts.Ignore())
            .ForMember(dest => dest.NotificationTemplateParams, opts => opts.Ignore());

            // Placeholder fields exchange members with the template purely by name, in both
            // directions. No member is excluded, and Language gets no explicit cast here, unlike
            // in the other template maps.
            CreateMap<Pelbefen.Web.DTO.Core.NotificationTemplate.NotificationTemplateDto, Pelbefen.Web.Console.Models.Core.NotificationTemplate.PlaceholderFieldsVM>()
            .ReverseMap();

            // SMS template parameters follow the email pattern. AttributeDefinitions and
            // NotificationTemplateParams are skipped in both directions, and Language is cast to
            // IconLanguages when the view model is mapped back into the template DTO.
            CreateMap<Pelbefen.Web.DTO.Core.NotificationTemplate.NotificationTemplateDto, Pelbefen.Web.Console.Models.Core.NotificationTemplate.SMSTemplateParamsVM>()
             .ForMember(dest => dest.AttributeDefinitions, opts => opts.Ignore())
              .ForMember(dest => dest.NotificationTemplateParams, opts => opts.Ignore())
             .ReverseMap()
             .ForMember(dest => dest.Language, opts => opts.MapFrom(src => (Pelbefen.Shared.Domain.IconLanguages)src.Language))
             .ForMember(dest => dest.AttributeDefinitions, opts => opts.Ignore())
             .ForMember(dest => dest.NotificationTemplateParams, opts => opts.Ignore());

            // SMS recipients use the same rules: the two template collections are excluded both
            // ways, and Language is cast to IconLanguages on the way back.
            CreateMap<Pelbefen.Web.DTO.Core.NotificationTemplate.NotificationTemplateDto, Pelbefen.Web.Console.Models.Core.NotificationTemplate.SMSRecipientsVM>()
             .ForMember(dest => dest.AttributeDefinitions, opts => opts.Ignore())
              .ForMember(dest => dest.NotificationTemplateParams, opts => opts.Ignore())
             .ReverseMap()
             .ForMember(dest => dest.Language, opts => opts.MapFrom(src => (Pelbefen.Shared.Domain.IconLanguages)src.Language))
             .ForMember(dest => dest.AttributeDefinitions, opts => opts.Ignore())
             .ForMember(dest => dest.NotificationTemplateParams, opts => opts.Ignore());

            // SMS template parameters are registered with the two collections excluded both ways
            // and Language cast to IconLanguages when mapping back to the DTO.
            CreateMap<Pelbefen.Web.DTO.Core.NotificationTemplate.NotificationTemplateDto, Pelbefen.Web.Console.Models.Core.NotificationTemplate.SMSTemplateParamsVM>()
            .ForMember(dest => dest.AttributeDefinitions, opts => opts.Ignore())
             .ForMember(dest => dest.NotificationTemplateParams, opts => opts.Ignore())
            .ReverseMap()
            .ForMember(dest => dest.Language, opts => opts.MapFrom(src => (Pelbefen.Shared.Domain.IconLanguages)src.Language))
            .ForMember(dest => dest.AttributeDefinitions, opts => opts.Ignore())
            .ForMember(dest => dest.NotificationTemplateParams, opts => opts.Ignore());

            // Portal notification parameters exclude AttributeDefinitions and
            // NotificationTemplateParams in both directions. Language is cast to IconLanguages on
            // the way back. The command maps for this view model further down carry the body
            // through Translation.Body.
            CreateMap<Pelbefen.Web.DTO.Core.NotificationTemplate.NotificationTemplateDto, Pelbefen.Web.Console.Models.Core.NotificationTemplate.PortalNotificationTemplateParamsVM>()
            .ForMember(dest => dest.AttributeDefinitions, opts => opts.Ignore())
             .ForMember(dest => dest.NotificationTemplateParams, opts => opts.Ignore())
             .ReverseMap()
             .ForMember(dest => dest.Language, opts => opts.MapFrom(src => (Pelbefen.Shared.Domain.IconLanguages)src.Language))
             .ForMember(dest => dest.AttributeDefinitions, opts => opts.Ignore())
            .ForMember(dest => dest.NotificationTemplateParams, opts => opts.Ignore());

            // Portal recipients exclude the two template collections both ways and cast Language
            // to IconLanguages when mapped back to the template DTO.
            CreateMap<Pelbefen.Web.DTO.Core.NotificationTemplate.NotificationTemplateDto, Pelbefen.Web.Console.Models.Core.NotificationTemplate.PortalRecipientsVM>()
             .ForMember(dest => dest.AttributeDefinitions, opts => opts.Ignore())
              .ForMember(dest => dest.NotificationTemplateParams, opts => opts.Ignore())
             .ReverseMap()
             .ForMember(dest => dest.Language, opts => opts.MapFrom(src => (Pelbefen.Shared.Domain.IconLanguages)src.Language))
             .ForMember(dest => dest.AttributeDefinitions, opts => opts.Ignore())
             .ForMember(dest => dest.NotificationTemplateParams, opts => opts.Ignore());

            // The portal parameters pair is registered with the same exclusions and the same
            // Language cast as for the other template pages.
            CreateMap<Pelbefen.Web.DTO.Core.NotificationTemplate.NotificationTemplateDto, Pelbefen.Web.Console.Models.Core.NotificationTemplate.PortalNotificationTemplateParamsVM>()
            .ForMember(dest => dest.AttributeDefinitions, opts => opts.Ignore())
             .ForMember(dest => dest.NotificationTemplateParams, opts => opts.Ignore())
            .ReverseMap()
            .ForMember(dest => dest.Language, opts => opts.MapFrom(src => (Pelbefen.Shared.Domain.IconLanguages)src.Language))
            .ForMember(dest => dest.AttributeDefinitions, opts => opts.Ignore())
            .ForMember(dest => dest.NotificationTemplateParams, opts => opts.Ignore());

            // Template members are matched by name with the inline translation view model.
            CreateMap<Pelbefen.Web.DTO.Core.NotificationTemplate.NotificationTemplateDto, Pelbefen.Web.Console.Models.Settings.Translation.TranslationInlineVM>()
            .ReverseMap();

            // The info panel page follows the template pattern: the two collections are not read
            // from the DTO and not written back, and Language is cast to IconLanguages on the way
            // back.
            CreateMap<Pelbefen.Web.DTO.Core.NotificationTemplate.NotificationTemplateDto, Pelbefen.Web.Console.Models.Core.NotificationTemplate.InfoPanelTemplateParamsVM>()
             .ForMember(dest => dest.AttributeDefinitions, opts => opts.Ignore())
              .ForMember(dest => dest.NotificationTemplateParams, opts => opts.Ignore())
             .ReverseMap()
             .ForMember(dest => dest.Language, opts => opts.MapFrom(src => (Pelbefen.Shared.Domain.IconLanguages)src.Language))
             .ForMember(dest => dest.AttributeDefinitions, opts => opts.Ignore())
             .ForMember(dest => dest.NotificationTemplateParams, opts => opts.Ignore());

            // The email recipients pair is registered with the two collections excluded in both
            // directions and the Language cast on the way back.
            CreateMap<Pelbefen.Web.DTO.Core.NotificationTemplate.NotificationTemplateDto, Pelbefen.Web.Console.Models.Core.NotificationTemplate.EmailRecipientsVM>()
            .ForMember(dest => dest.AttributeDefinitions, opts => opts.Ignore())
             .ForMember(dest => dest.NotificationTemplateParams, opts => opts.Ignore())
             .ReverseMap()
           .ForMember(dest => dest.Language, opts => opts.MapFrom(src => (Pelbefen.Shared.Domain.IconLanguages)src.Language))
           .ForMember(dest => dest.AttributeDefinitions, opts => opts.Ignore())
           .ForMember(dest => dest.NotificationTemplateParams, opts => opts.Ignore());

            // Placeholder fields are registered here with the two template collections excluded
            // from the DTO. On the way back nothing is configured, so Language has no explicit
            // cast, and the collections are copied wherever names match.
            CreateMap<Pelbefen.Web.DTO.Core.NotificationTemplate.NotificationTemplateDto, Pelbefen.Web.Console.Models.Core.NotificationTemplate.PlaceholderFieldsVM>()
            .ForMember(dest => dest.AttributeDefinitions, opts => opts.Ignore())
             .ForMember(dest => dest.NotificationTemplateParams, opts => opts.Ignore())
             .ReverseMap();


            // Body lives in Translation.Body on the view model and flat on the command. Language
            // is cast to IconLanguages in both directions.
            CreateMap<Pelbefen.Web.Console.Models.Core.NotificationTemplate.PortalNotificationTemplateParamsVM, Pelbefen.Web.DTO.Core.NotificationTemplate.Commands.CreateNotificationTemplateCommand>()
             .ForPath(dest => dest.Language, opts => opts.MapFrom(src => (Pelbefen.Shared.Domain.IconLanguages)src.Language))
             .ForPath(dest => dest.Body, opts => opts.MapFrom(src => src.Translation.Body))
             .ReverseMap()
             .ForPath(dest => dest.Language, opts => opts.MapFrom(src => (Pelbefen.Shared.Domain.IconLanguages)src.Language))
             .ForPath(dest => dest.Translation.Body, opts => opts.MapFrom(src => src.Body));

            // The update command has the same Body and Language handling as create.
            CreateMap<Pelbefen.Web.Console.Models.Core.NotificationTemplate.PortalNotificationTemplateParamsVM, Pelbefen.Web.DTO.Core.NotificationTemplate.Commands.UpdateNotificationTemplateCommand>()
           .ForPath(dest => dest.Language, opts => opts.MapFrom(src => (Pelbefen.Shared.Domain.IconLanguages)src.Language))
           .ForPath(dest => dest.Body, opts => opts.MapFrom(src => src.Translation.Body))
           .ReverseMap()
           .ForPath(dest => dest.Language, opts => opts.MapFrom(src => (Pelbefen.Shared.Domain.IconLanguages)src.Language))
           .ForPath(dest => dest.Translation.Body, opts => opts.MapFrom(src => src.Body));

            #endregion

            #region TaskScheduler
            // Result is a cast of ResultEnum to WotkerResultType, so the two must share numeric
            // values. Recurrence options and the display strings are not taken from the DTO.
            CreateMap<Pelbefen.Web.DTO.Core.TaskSchedulerDefinition.TaskSchedulerDefinitionDto, Pelbefen.Web.Console.Models.Core.TaskSchedulerDefinition.TaskSchedulerDefinitionVM>()
            .ForMember(dest => dest.Id, opts => opts.MapFrom(src => src.Id))
            .ForMember(dest => dest.OrganizationId, opts => opts.MapFrom(src => src.OrganizationId))
            .ForMember(dest => dest.EnabledString, opts => opts.Ignore())
            .ForMember(dest => dest.TaskID, opts => opts.MapFrom(src => src.TaskID))
            .ForMember(dest => dest.TaskName, opts => opts.MapFrom(src => src.TaskName))
            .ForMember(dest => dest.ParameterCsv, opts => opts.MapFrom(src => src.ParameterCsv))
            .ForMember(dest => dest.TimeoutInMinutes, opts => opts.Ignore())
            .ForMember(dest => dest.Interval, opts => opts.MapFrom(src => src.Interval))
            .ForMember(dest => dest.TimeOfDay, opts => opts.MapFrom(src => src.TimeOfDay))
            .ForMember(dest => dest.Day, opts => opts.MapFrom(src => src.Day))
            .ForMember(dest => dest.DayString, opts => opts.Ignore())
            .ForMember(dest => dest.DayInString, opts => opts.Ignore())
            .ForMember(dest => dest.EqualityType, opts => opts.MapFrom(src => src.EqualityType))
            .ForMember(dest => dest.IntervalType, opts => opts.MapFrom(src => src.IntervalType))
            .ForMember(dest => dest.LastScheduledTime, opts => opts.MapFrom(src => src.LastScheduledTime))
            .ForMember(dest => dest.NextScheduledTime, opts => opts.MapFrom(src => src.NextScheduledTime))
            .ForMember(dest => dest.LastRunTime, opts => opts.MapFrom(src => src.LastRunTime))
            .ForMember(dest => dest.ResultEnum, opts => opts.MapFrom(src => src.ResultEnum))
            .ForMember(dest => dest.EnabledString, opts => opts.Ignore())
            .ForMember(dest => dest.Result, opts => opts.MapFrom(src => (WotkerResultType)src.ResultEnum))
            .ForMember(dest => dest.LastResult, opts => opts.MapFrom(src => src.LastResult))
            .ForMember(dest => dest.Enabled, opts => opts.MapFrom(src => src.Enabled))
            .ForMember(dest => dest.ApiResponse, opts => opts.MapFrom(src => src.ApiResponse))
            .ForMember(dest => dest.NotificationIsNotSent, opts => opts.MapFrom(src => src.NotificationIsNotSent))
            .ForMember(dest => dest.SubProcessIsNotStarted, opts => opts.MapFrom(src => src.SubProcessIsNotStarted))
            .ForMember(dest => dest.RecurenceOptions, opts => opts.Ignore())
            .ForMember(dest => dest.TaskAsString, opts => opts.Ignore())
            .ForMember(dest => dest.IntervalTypeAsString, opts => opts.Ignore())
            .ForMember(dest => dest.EqualityTypeAsString, opts => opts.Ignore())
            .ReverseMap();

            // The day, month and hour lists are excluded from the RecurenceOptionsDto. They are
            // not produced by this map.
            CreateMap<Pelbefen.Web.Console.Models.Core.TaskSchedulerDefinition.RecurenceOptionsVM, Pelbefen.Web.DTO.Core.TaskSchedulerDefinition.RecurenceOptionsDto>()
              .ForMember(dest => dest.OrandinalValueDays, opts => opts.Ignore())
              .ForMember(dest => dest.WeeklyDays, opts => opts.Ignore())
              .ForMember(dest => dest.Months, opts => opts.Ignore())
              .ForMember(dest => dest.OrandinalValueDays, opts => opts.Ignore())
              .ForMember(dest => dest.DailyIntervalHours, opts => opts.Ignore())
              .ForMember(dest => dest.DailyIntervalMinutes, opts => opts.Ignore())
             .ReverseMap();
            #endregion

            #region ScheduleDefinitions

            // The schedule fields, including RecurenceDates, are copied by explicit path.
            // RecurenceDates is mapped element by element with the ScheduleDay maps.
            CreateMap<Pelbefen.Web.Console.Models.Core.ScheduleDefinition.ScheduleDefinitionVM, Pelbefen.Web.DTO.CMDB.ScheduleDefinition.Commands.UpdateScheduleDefinitionCommand>()
                .ForPath(dest => dest.Id, opts => opts.MapFrom(src => src.Id))
                .ForPath(dest => dest.OrganizationId, opts => opts.MapFrom(src => src.OrganizationId))
                .ForPath(dest => dest.AssetCITypeId, opts => opts.MapFrom(src => src.AssetCITypeId))
                .ForPath(dest => dest.OrganizationAssetId, opts => opts.MapFrom(src => src.OrganizationAssetId))
                .ForPath(dest => dest.IssueId, opts => opts.MapFrom(src => src.IssueId))
                .ForPath(dest => dest.Repeat, opts => opts.MapFrom(src => src.Repeat))
                .ForPath(dest => dest.RecurenceDates, opts => opts.MapFrom(src => src.RecurenceDates))
              .ReverseMap();

            // The view keeps the day and the time of day apart, but the command carries one
            // DateTime. The time is added onto the date here. When RecurenceDate has a value,
            // Hours must have one too, because Hours.Value throws InvalidOperationException on
            // null. Example: a date at midnight with Hours 09:30:15 becomes 09:30:15 on that day.
            // In the reverse direction below, Hours and HoursFrom keep only the hour and minute,
            // so 09:30:15 comes back as 09:30 and the seconds are lost on a round trip.
            CreateMap<Pelbefen.Web.Console.Models.Core.ScheduleDefinition.ScheduleDayVM, Pelbefen.Web.DTO.Core.ScheduleDefinition.ScheduleDayDto>()
            .ForMember(dest => dest.Repeat, opts => opts.MapFrom(src => src.Repeat))
            .ForMember(dest => dest.RecurenceDate, opts => opts.MapFrom(src => src.RecurenceDate.HasValue ? src.RecurenceDate.Value.AddHours(src.Hours.Value.Hours)
           .AddMinutes(src.Hours.Value.Minutes)
           .AddSeconds(src.Hours.Value.Seconds) : src.RecurenceDate))
            .ForMember(dest => dest.ScheduleDayType, opts => opts.MapFrom(src => src.ScheduleDayType))
            .ReverseMap()
            .ForMember(dest => dest.Repeat, opts => opts.MapFrom(src => src.Repeat))
            .ForMember(dest => dest.RecurenceDate, opts => opts.MapFrom(src => src.RecurenceDate))
            .ForMember(dest => dest.ScheduleDayType, opts => opts.MapFrom(src => src.ScheduleDayType))
            .ForMember(dest => dest.ScheduleDayTypeAsString, opts => opts.Ignore())
            .ForMember(dest => dest.Hours, opts => opts.MapFrom(src => src.RecurenceDate.HasValue
                                                                  ? new TimeSpan(src.RecurenceDate.Value.Hour, src.RecurenceDate.Value.Minute, 0)
                                                                  : (TimeSpan?)null))
            .ForMember(dest => dest.HoursFrom, opts => opts.MapFrom(src => src.RecurenceDate.HasValue
                                                                  ? new TimeSpan(src.RecurenceDate.Value.Hour, src.RecurenceDate.Value.Minute, 0)
                                                                  : (TimeSpan?)null));

            // This splits a stored DateTime back into a date and a time for the screen. A value at
            // exactly midnight is passed through unchanged. Any other value is cut to its Date,
            // and its hour and minute go into Hours and HoursFrom with the seconds set to zero.
            // Example: 14:45:30 on a day gives that day at 00:00 with Hours 14:45. A null
            // RecurenceDate gives null for all three members.
            CreateMap<Pelbefen.Web.DTO.Core.ScheduleDefinition.ScheduleDayDto, Pelbefen.Web.Console.Models.Core.ScheduleDefinition.ScheduleDayVM>()
            .ForMember(dest => dest.Repeat, opts => opts.MapFrom(src => src.Repeat))
            .ForMember(dest => dest.RecurenceDate, opts => opts.MapFrom(src => src.RecurenceDate.HasValue ? src.RecurenceDate.Value.TimeOfDay == TimeSpan.Zero
                                                     ? src.RecurenceDate
                                                     : src.RecurenceDate.Value.Date : src.RecurenceDate))
            .ForMember(dest => dest.ScheduleDayType, opts => opts.MapFrom(src => src.ScheduleDayType))
            .ForMember(dest => dest.ScheduleDayTypeAsString, opts => opts.Ignore())
            .ForMember(dest => dest.Hours, opts => opts.MapFrom(src => src.RecurenceDate.HasValue
                                                                  ? new TimeSpan(src.RecurenceDate.Value.Hour, src.RecurenceDate.Value.Minute, 0)
                                                                  : (TimeSpan?)null))
            .ForMember(dest => dest.HoursFrom, opts => opts.MapFrom(src => src.RecurenceDate.HasValue
                                                                  ? new TimeSpan(src.RecurenceDate.Value.Hour, src.RecurenceDate.Value.Minute, 0)
                                                                  : (TimeSpan?)null));

            // When the destination already holds a SelectList, that instance is kept and the
            // source list is not used. The source instance is taken only when the destination is
            // null. In neither case are the items copied, so both objects end up sharing the same
            // list.
            CreateMap<Microsoft.AspNetCore.Mvc.Rendering.SelectList, Microsoft.AspNetCore.Mvc.Rendering.SelectList>()
             .ConvertUsing((src, dest) => dest ?? src);


            // Splits the stored DateTime into a day and a time of day in the same way as described
            // for this pair above. Example: a value at exactly 00:00 stays as it is, with Hours
            // and HoursFrom both 00:00. A value of 23:59:59 on a day becomes that day at 00:00
            // with Hours and HoursFrom 23:59. Repeat and ScheduleDayType are copied explicitly,
            // ScheduleDayTypeAsString is left for the caller, and no ReverseMap is chained in this
            // registration.
            CreateMap<Pelbefen.Web.DTO.Core.ScheduleDefinition.ScheduleDayDto, Pelbefen.Web.Console.Models.Core.ScheduleDefinition.ScheduleDayVM>()
             .ForMember(dest => dest.Repeat, opts => opts.MapFrom(src => src.Repeat))
             .ForMember(dest => dest.RecurenceDate, opts => opts.MapFrom(src => src.RecurenceDate.HasValue ? src.RecurenceDate.Value.TimeOfDay == TimeSpan.Zero
                                                      ? src.RecurenceDate
                                                      : src.RecurenceDate.Value.Date : src.RecurenceDate))
             .ForMember(dest => dest.ScheduleDayType, opts => opts.MapFrom(src => src.ScheduleDayType))
             .ForMember(dest => dest.ScheduleDayTypeAsString, opts => opts.Ignore())
             .ForMember(dest => dest.Hours, opts => opts.MapFrom(src => src.RecurenceDate.HasValue
                                                                   ? new TimeSpan(src.RecurenceDate.Value.Hour, src.RecurenceDate.Value.Minute, 0)
                                                                   : (TimeSpan?)null))
             .ForMember(dest => dest.HoursFrom, opts => opts.MapFrom(src => src.RecurenceDate.HasValue
                                                                   ? new TimeSpan(src.RecurenceDate.Value.Hour, src.RecurenceDate.Value.Minute, 0)
                                                                   : (TimeSpan?)null));

            // When a command is mapped back, the display-only members and IsExceptionalSchedule
            // and IsOccupational are ignored, so they keep their defaults.
            CreateMap<Pelbefen.Web.Console.Models.Core.ScheduleDefinition.ScheduleDefinitionVM, Pelbefen.Web.DTO.CMDB.ScheduleDefinition.Commands.CreateScheduleDefinitionCommand>()
                .ForPath(dest => dest.OrganizationId, opts => opts.MapFrom(src => src.OrganizationId))
                .ForPath(dest => dest.AssetCITypeId, opts => opts.MapFrom(src => src.AssetCITypeId))
                .ForPath(dest => dest.OrganizationAssetId, opts => opts.MapFrom(src => src.OrganizationAssetId))
                .ForPath(dest => dest.IssueId, opts => opts.MapFrom(src => src.IssueId))
                .ForPath(dest => dest.Repeat, opts => opts.MapFrom(src => src.Repeat))
                .ForPath(dest => dest.RecurenceDates, opts => opts.MapFrom(src => src.RecurenceDates))
              .ReverseMap()
              .ForPath(dest => dest.RecurenceDates, opts => opts.MapFrom(src => src.RecurenceDates))
              .ForPath(dest => dest.IsExceptionalSchedule, opts => opts.Ignore())
              .ForPath(dest => dest.AssetCITypeTitle, opts => opts.Ignore())
              .ForPath(dest => dest.OrganizationalStructureTitle, opts => opts.Ignore())
              .ForPath(dest => dest.RecurenceDatesListAsString, opts => opts.Ignore())
              .ForPath(dest => dest.IsOccupational, opts => opts.Ignore());

            // This uses the same rules as create, with Id added. The display members are ignored
            // when mapping back.
            CreateMap<Pelbefen.Web.Console.Models.Core.ScheduleDefinition.ScheduleDefinitionVM, Pelbefen.Web.DTO.CMDB.ScheduleDefinition.Commands.UpdateScheduleDefinitionCommand>()
                .ForPath(dest => dest.Id, opts => opts.MapFrom(src => src.Id))
                .ForPath(dest => dest.OrganizationId, opts => opts.MapFrom(src => src.OrganizationId))
                .ForPath(dest => dest.AssetCITypeId, opts => opts.MapFrom(src => src.AssetCITypeId))
                .ForPath(dest => dest.OrganizationAssetId, opts => opts.MapFrom(src => src.OrganizationAssetId))
                .ForPath(dest => dest.IssueId, opts => opts.MapFrom(src => src.IssueId))
                .ForPath(dest => dest.Repeat, opts => opts.MapFrom(src => src.Repeat))
                .ForPath(dest => dest.RecurenceDates, opts => opts.MapFrom(src => src.RecurenceDates))
                .ReverseMap()
                .ForPath(dest => dest.RecurenceDates, opts => opts.MapFrom(src => src.RecurenceDates))
                .ForPath(dest => dest.IsExceptionalSchedule, opts => opts.Ignore())
                .ForPath(dest => dest.AssetCITypeTitle, opts => opts.Ignore())
                .ForPath(dest => dest.OrganizationalStructureTitle, opts => opts.Ignore())
                .ForPath(dest => dest.RecurenceDatesListAsString, opts => opts.Ignore())
                .ForPath(dest => dest.IsOccupational, opts => opts.Ignore());

            #endregion
            #region FormAttribute
            // Form attributes from the core form service fill FormAttributeVM by name.
            // DefaultValue, Values, DataType, Dictionary and OrganizationName are left for the
            // caller, and DefaultValue is ignored through ForPath. ReverseMap lets a
            // FormAttributeVM be mapped back into a FormAttributeDto.
            CreateMap<Pelbefen.Web.DTO.Core.FormAttribute.FormAttributeDto, Pelbefen.Web.Console.Models.CMDB.AttributeDefinition.FormAttributeVM>()
                 .ForPath(dest => dest.DefaultValue, opts => opts.Ignore())
                 .ForMember(dest => dest.Values, opts => opts.Ignore())
                 .ForMember(dest => dest.DataType, opts => opts.Ignore())
                .ForMember(dest => dest.Dictionary, opts => opts.Ignore())
                .ForMember(dest => dest.OrganizationName, opts => opts.Ignore())
                .ReverseMap();

            // When form attributes are sent, DefaultValue, IsVisible, Values, IsActionAttribute,
            // OrganizationalStructure and Order are not written into the manipulation DTO and stay
            // at their defaults there. A change to those members on the screen is therefore not
            // carried by this map. ReverseMap builds a FormAttributeVM from the DTO by name.
            CreateMap<Pelbefen.Web.Console.Models.CMDB.AttributeDefinition.FormAttributeVM, Pelbefen.Web.DTO.Core.FormAttribute.FormAttributeForManipulationDto>()
             .ForMember(dest => dest.DefaultValue, opts => opts.Ignore())
            .ForMember(dest => dest.IsVisible, opts => opts.Ignore())
            .ForMember(dest => dest.Values, opts => opts.Ignore())
            .ForMember(dest => dest.IsActionAttribute, opts => opts.Ignore())
            .ForMember(dest => dest.OrganizationalStructure, opts => opts.Ignore())
            .ForMember(dest => dest.Order, opts => opts.Ignore())
            .ReverseMap();

            // Core form attributes can also fill FormAttributeValueVM. The value and type members,
            // OrganizationName, IsVisible and IsActionAttribute are not read, so visibility and
            // the action flag keep their defaults until the form logic sets them. ReverseMap
            // registers the way back by name.
            CreateMap<Pelbefen.Web.DTO.Core.FormAttribute.FormAttributeDto, Pelbefen.Web.Console.Models.CMDB.AttributeDefinition.FormAttributeValueVM>()
             .ForMember(dest => dest.DefaultValue, opts => opts.Ignore())
            .ForMember(dest => dest.Values, opts => opts.Ignore())
            .ForMember(dest => dest.DataType, opts => opts.Ignore())
            .ForMember(dest => dest.Dictionary, opts => opts.Ignore())
            .ForMember(dest => dest.OrganizationName, opts => opts.Ignore())
            .ForMember(dest => dest.IsVisible, opts => opts.Ignore())
            .ForMember(dest => dest.IsActionAttribute, opts => opts.Ignore())
            .ReverseMap();

            // A CI type form attribute becomes a form value with the value holders, DataType,
            // Dictionary, OrganizationName and OrganizationalStructure left out. ReverseMap is
            // chained, so a form value can be mapped back to the CI type form attribute DTO by
            // name.
            CreateMap<Pelbefen.Web.DTO.CMDB.AssetCITypeFormAttribute.AssetCITypeFormAttributeDto, Pelbefen.Web.Console.Models.CMDB.AttributeDefinition.FormAttributeValueVM>()
                  .ForMember(dest => dest.DefaultValue, opts => opts.Ignore())
                 .ForMember(dest => dest.Values, opts => opts.Ignore())
                 .ForMember(dest => dest.DataType, opts => opts.Ignore())
                 .ForMember(dest => dest.Dictionary, opts => opts.Ignore())
                .ForMember(dest => dest.OrganizationName, opts => opts.Ignore())
                .ForMember(dest => dest.OrganizationalStructure, opts => opts.Ignore())
                .ReverseMap();
            // The same pair is registered here with IsVisible left out in place of
            // OrganizationalStructure, and without ReverseMap. The value holders, DataType,
            // Dictionary and OrganizationName are excluded as in the other registrations.
            CreateMap<Pelbefen.Web.DTO.CMDB.AssetCITypeFormAttribute.AssetCITypeFormAttributeDto, Pelbefen.Web.Console.Models.CMDB.AttributeDefinition.FormAttributeValueVM>()
                  .ForMember(dest => dest.DefaultValue, opts => opts.Ignore())
                 .ForMember(dest => dest.Values, opts => opts.Ignore())
                 .ForMember(dest => dest.DataType, opts => opts.Ignore())
                 .ForMember(dest => dest.Dictionary, opts => opts.Ignore())
                .ForMember(dest => dest.OrganizationName, opts => opts.Ignore())
                .ForMember(dest => dest.IsVisible, opts => opts.Ignore());

            // Id is ignored so that a new link gets its id from the service. IsMandatory is never
            // mapped.
            CreateMap<Pelbefen.Web.Console.Models.CMDB.AttributeDefinition.FormAttributeVM, Pelbefen.Web.DTO.CMDB.AssetCITypeFormAttribute.AssetCITypeFormAttributeForCreationDto>()
            .ForMember(dest => dest.Id, opts => opts.Ignore())
           .ForMember(dest => dest.IsMandatory, opts => opts.Ignore())
           .ReverseMap()
           .ForPath(dest => dest.IsMandatory, opts => opts.Ignore());


            // The update DTO takes its Id from AssetCITypeFormAttributeId, and IsMandatory is not
            // carried either way.
            CreateMap<Pelbefen.Web.Console.Models.CMDB.AttributeDefinition.FormAttributeVM, Pelbefen.Web.DTO.CMDB.AssetCITypeFormAttribute.AssetCITypeFormAttributeForUpdateDto>()
          .ForMember(dest => dest.Id, opts => opts.MapFrom(src => src.AssetCITypeFormAttributeId))
          .ForMember(dest => dest.IsMandatory, opts => opts.Ignore())
          .ReverseMap()
          .ForPath(dest => dest.IsMandatory, opts => opts.Ignore());
            #endregion
            #region WidgetDefinition
            // Parameters is deserialized from ParametersAsJson on every map. The view model never
            // reads the raw JSON.
            CreateMap<Pelbefen.Web.DTO.Core.WidgetDefinition.WidgetDefinitionDto, Pelbefen.Web.Console.Models.Core.WidgetDefinition.WidgetDefinitionVM>()
                 .ForMember(dest => dest.Parameters, opts => opts.MapFrom(src => Pelbefen.Shared.Serialization.Serialization.Deserialize<Pelbefen.Web.Console.Models.Core.WidgetDefinition.WidgetParametersVM>(src.ParametersAsJson)));


            // Parameters comes from the JSON. The widget content lists and the search and period
            // members are filled by the caller.
            CreateMap<Pelbefen.Web.DTO.Core.WidgetDefinition.WidgetDefinitionDto, Pelbefen.Web.Console.Models.Core.WidgetDefinition.WidgetDefinitionVM>()
                .ForMember(dest => dest.Parameters, opts => opts.MapFrom(src => Pelbefen.Shared.Serialization.Serialization.Deserialize<Pelbefen.Web.Console.Models.Core.WidgetDefinition.WidgetParametersVM>(src.ParametersAsJson)))
                .ForMember(dest => dest.NetworkInventoryVMs, opts => opts.Ignore())
                .ForMember(dest => dest.DocumentVM, opts => opts.Ignore())
                .ForMember(dest => dest.EmployeesVM, opts => opts.Ignore())
                .ForMember(dest => dest.HelpdeskIssueVM, opts => opts.Ignore())
                .ForMember(dest => dest.AssetVMs, opts => opts.Ignore())
                .ForMember(dest => dest.ConfigurationItemVMs, opts => opts.Ignore())
                .ForMember(dest => dest.SearchString, opts => opts.Ignore())
                .ForMember(dest => dest.OrganizationName, opts => opts.Ignore())
                .ForMember(dest => dest.OccupationalInfoDto, opts => opts.Ignore())
                .ForMember(dest => dest.OccupationalInfoPeriodDefinitionOptions, opts => opts.Ignore())
                .ForMember(dest => dest.OccupationalInfoPeriodDefinition, opts => opts.Ignore())
                .ForMember(dest => dest.ScheduleDays, opts => opts.Ignore());


            #endregion

            #region Helpdesk
            // Priority, AssetPriority and Status are not taken from the DTO. They hold ids that
            // are used when the command is built.
            CreateMap<Pelbefen.Web.DTO.HelpDesk.Issue.IssueDto, Pelbefen.Web.Console.Models.HelpDesk.Issue.IssueVM>()
               .ForMember(dest => dest.AssetTitle, opts => opts.Ignore())
               .ForMember(dest => dest.AssetCITypeTitle, opts => opts.Ignore())
               .ForMember(dest => dest.AttributeDefinitions, opts => opts.Ignore())
               .ForMember(dest => dest.OrganizationalStructureTitle, opts => opts.Ignore())
               .ForMember(dest => dest.NetworkInventoryVMs, opts => opts.Ignore())
               .ForMember(dest => dest.Priority, opts => opts.Ignore())
               .ForMember(dest => dest.AssetPriority, opts => opts.Ignore())
               .ForMember(dest => dest.EmailRecipientMappings, opts => opts.Ignore())
               .ForMember(dest => dest.Status, opts => opts.Ignore())
               .ForMember(dest => dest.IssueConditionGroups, opts => opts.Ignore())
               .ForMember(dest => dest.CreatedByTitle, opts => opts.Ignore())
               .ForMember(dest => dest.ModifiedByTitle, opts => opts.Ignore())
               .ReverseMap();

            // The view model's Category, Priority, AssetPriority and Status hold ids and become
            // the matching *Id members. OrganizationAssetId becomes AssetId. RootIssueId is sent
            // only on create.
            CreateMap<Pelbefen.Web.Console.Models.HelpDesk.Issue.IssueVM, Pelbefen.Web.DTO.HelpDesk.Issue.Commands.CreateIssueCommand>()
            .ForPath(dest => dest.OrganizationalStructureId, opts => opts.MapFrom(src => src.OrganizationalStructureId))
            .ForPath(dest => dest.AssetId, opts => opts.MapFrom(src => src.OrganizationAssetId))
            .ForPath(dest => dest.IssueCategoryId, opts => opts.MapFrom(src => src.Category))
            .ForPath(dest => dest.Subject, opts => opts.MapFrom(src => src.Subject))
            .ForPath(dest => dest.Description, opts => opts.MapFrom(src => src.Description))
            .ForPath(dest => dest.PriorityId, opts => opts.MapFrom(src => src.Priority))
            .ForPath(dest => dest.AssetPriorityId, opts => opts.MapFrom(src => src.AssetPriority))
            .ForPath(dest => dest.EmailSubject, opts => opts.MapFrom(src => src.EmailSubject))
            .ForPath(dest => dest.EmailRecipients, opts => opts.MapFrom(src => src.EmailRecipients))
            .ForPath(dest => dest.StatusId, opts => opts.MapFrom(src => src.Status))
            .ForPath(dest => dest.RootIssueId, opts => opts.MapFrom(src => src.RootIssueId))
            .ReverseMap()
            .ForPath(dest => dest.OrganizationName, opts => opts.Ignore());


            // The update map has the same renames as create but no RootIssueId.
            CreateMap<Pelbefen.Web.Console.Models.HelpDesk.Issue.IssueVM, Pelbefen.Web.DTO.HelpDesk.Issue.Commands.UpdateIssueCommand>()
            .ForPath(dest => dest.OrganizationalStructureId, opts => opts.MapFrom(src => src.OrganizationalStructureId))
            .ForPath(dest => dest.AssetId, opts => opts.MapFrom(src => src.OrganizationAssetId))
            .ForPath(dest => dest.IssueCategoryId, opts => opts.MapFrom(src => src.Category))
            .ForPath(dest => dest.Subject, opts => opts.MapFrom(src => src.Subject))
            .ForPath(dest => dest.Description, opts => opts.MapFrom(src => src.Description))
            .ForPath(dest => dest.PriorityId, opts => opts.MapFrom(src => src.Priority))
            .ForPath(dest => dest.AssetPriorityId, opts => opts.MapFrom(src => src.AssetPriority))
            .ForPath(dest => dest.EmailSubject, opts => opts.MapFrom(src => src.EmailSubject))
            .ForPath(dest => dest.EmailRecipients, opts => opts.MapFrom(src => src.EmailRecipients))
            .ForPath(dest => dest.StatusId, opts => opts.MapFrom(src => src.Status))
            .ReverseMap()
            .ForPath(dest => dest.OrganizationName, opts => opts.Ignore())
             .ForPath(dest => dest.OrganizationalStructureId, opts => opts.MapFrom(src => src.OrganizationalStructureId))
             .ForPath(dest => dest.AssetId, opts => opts.MapFrom(src => src.OrganizationAssetId));

            // Issue categories map by name, except the parent title, the CI type title and the
            // audit titles, which stay empty until the caller fills them. ReverseMap registers the
            // way back to IssueCategoryDto.
            CreateMap<Pelbefen.Web.DTO.HelpDesk.IssueCategory.IssueCategoryDto, Pelbefen.Web.Console.Models.HelpDesk.IssueCategory.IssueCategoryVM>()
                    .ForMember(dest => dest.ParentIssueCategoryTitle, opts => opts.Ignore())
                    .ForMember(dest => dest.AssetCITypeTitle, opts => opts.Ignore())
                    .ForMember(dest => dest.CreatedByTitle, opts => opts.Ignore())
                    .ForMember(dest => dest.ModifiedByTitle, opts => opts.Ignore())
                    .ReverseMap();

            // Parent, identifier and status are copied explicitly. The other members match by
            // name.
            CreateMap<Pelbefen.Web.Console.Models.HelpDesk.IssueCategory.IssueCategoryVM, Pelbefen.Web.DTO.HelpDesk.IssueCategory.Commands.CreateIssueCategoryCommand>()
            .ForPath(dest => dest.ParentId, opts => opts.MapFrom(src => src.ParentId))
            .ForPath(dest => dest.UniqueIdentifier, opts => opts.MapFrom(src => src.UniqueIdentifier))
            .ForPath(dest => dest.Status, opts => opts.MapFrom(src => src.Status))
             .ReverseMap();

            // The update command takes ParentId, UniqueIdentifier and Status explicitly, like the
            // create command. Id is not listed, so it reaches the command only through a member of
            // the same name.
            CreateMap<Pelbefen.Web.Console.Models.HelpDesk.IssueCategory.IssueCategoryVM, Pelbefen.Web.DTO.HelpDesk.IssueCategory.Commands.UpdateIssueCategoryCommand>()
            .ForPath(dest => dest.ParentId, opts => opts.MapFrom(src => src.ParentId))
            .ForPath(dest => dest.UniqueIdentifier, opts => opts.MapFrom(src => src.UniqueIdentifier))
            .ForPath(dest => dest.Status, opts => opts.MapFrom(src => src.Status))
             .ReverseMap();


            // The expected value and the comment template id are copied explicitly.
            CreateMap<Pelbefen.Web.Console.Models.HelpDesk.IssueCondition.BaseConditionParamsVM, Pelbefen.Web.DTO.HelpDesk.IssueCommentTemplateCondition.Commands.CreateIssueCategoryCommentTemplateConditionCommand>()
            .ForPath(dest => dest.ExpectedValue, opts => opts.MapFrom(src => src.ExpectedValue))
            .ForPath(dest => dest.CommentTemplateId, opts => opts.MapFrom(src => src.CommentTemplateId))
            .ReverseMap();

            // The update condition command copies ExpectedValue and CommentTemplateId explicitly,
            // in the same way as the create command, and matches the rest by name. ReverseMap
            // registers the way back to BaseConditionParamsVM.
            CreateMap<Pelbefen.Web.Console.Models.HelpDesk.IssueCondition.BaseConditionParamsVM, Pelbefen.Web.DTO.HelpDesk.IssueCommentTemplateCondition.Commands.UpdateIssueCategoryCommentTemplateConditionCommand>()
            .ForPath(dest => dest.ExpectedValue, opts => opts.MapFrom(src => src.ExpectedValue))
            .ForPath(dest => dest.CommentTemplateId, opts => opts.MapFrom(src => src.CommentTemplateId))
            .ReverseMap();

            // Service categories leave the parent title and the audit titles empty and copy
            // everything else by name. ReverseMap registers the way back to ServiceCategoryDto.
            CreateMap<Pelbefen.Web.DTO.HelpDesk.ServiceCategory.ServiceCategoryDto, Pelbefen.Web.Console.Models.HelpDesk.ServiceCategory.ServiceCategoryVM>()
                  .ForMember(dest => dest.ParentServiceCategoryTitle, opts => opts.Ignore())
                  .ForMember(dest => dest.CreatedByTitle, opts => opts.Ignore())
                  .ForMember(dest => dest.ModifiedByTitle, opts => opts.Ignore())
                  .ReverseMap();

            // A new service category command takes ParentId, UniqueIdentifier and Status
            // explicitly, and the remaining members by name.
            CreateMap<Pelbefen.Web.Console.Models.HelpDesk.ServiceCategory.ServiceCategoryVM, Pelbefen.Web.DTO.HelpDesk.ServiceCategory.Commands.CreateServiceCategoryCommand>()
            .ForPath(dest => dest.ParentId, opts => opts.MapFrom(src => src.ParentId))
            .ForPath(dest => dest.UniqueIdentifier, opts => opts.MapFrom(src => src.UniqueIdentifier))
            .ForPath(dest => dest.Status, opts => opts.MapFrom(src => src.Status))
            .ReverseMap();

            // The update command uses the same three explicit members as create. The category's Id
            // travels only by name matching.
            CreateMap<Pelbefen.Web.Console.Models.HelpDesk.ServiceCategory.ServiceCategoryVM, Pelbefen.Web.DTO.HelpDesk.ServiceCategory.Commands.UpdateServiceCategoryCommand>()
            .ForPath(dest => dest.ParentId, opts => opts.MapFrom(src => src.ParentId))
            .ForPath(dest => dest.UniqueIdentifier, opts => opts.MapFrom(src => src.UniqueIdentifier))
            .ForPath(dest => dest.Status, opts => opts.MapFrom(src => src.Status))
            .ReverseMap();

            // Title is not read in this registration, the other members match by name, and
            // ReverseMap is chained. The registration that follows reads Title from
            // Translation.Title.
            CreateMap<Pelbefen.Web.DTO.HelpDesk.KnowledgeBase.KnowledgeBaseDto, Pelbefen.Web.Console.Models.HelpDesk.KnowledgeBase.KnowledgeBaseVM>()
                  .ForMember(dest => dest.Title, opts => opts.Ignore())
                  .ReverseMap();

            // Title is read from Translation.Title, and the Translation itself is not copied into
            // the view model.
            CreateMap<Pelbefen.Web.DTO.HelpDesk.KnowledgeBase.KnowledgeBaseDto, Pelbefen.Web.Console.Models.HelpDesk.KnowledgeBase.KnowledgeBaseVM>()
                .ForMember(dest => dest.Title, opts => opts.MapFrom(src => src.Translation.Title))
                .ForMember(dest => dest.Translation, opts => opts.Ignore())                
                ;

            // Only members whose names match are exchanged with TranslationInlineVM.
            CreateMap<Pelbefen.Web.Console.Models.HelpDesk.KnowledgeBase.KnowledgeBaseVM, Pelbefen.Web.Console.Models.Settings.Translation.TranslationInlineVM>()
                   .ReverseMap();

            // Title is not read from the category DTO. This method has no registration that fills
            // a category title from Translation, so the title stays empty after mapping until the
            // caller sets it. ReverseMap registers the way back.
            CreateMap<Pelbefen.Web.DTO.HelpDesk.KnowledgeBaseCategory.KnowledgeBaseCategoryDto, Pelbefen.Web.Console.Models.HelpDesk.KnowledgeBaseCategory.KnowledgeBaseCategoryVM>()
                  .ForMember(dest => dest.Title, opts => opts.Ignore())
                  .ReverseMap();


            // A knowledge base category view model and the inline translation view model exchange
            // only the members whose names match, in both directions.
            CreateMap<Pelbefen.Web.Console.Models.HelpDesk.KnowledgeBaseCategory.KnowledgeBaseCategoryVM, Pelbefen.Web.Console.Models.Settings.Translation.TranslationInlineVM>()
                  .ReverseMap();

            // Rate, Title and Body are not read from the post DTO in this registration, and
            // ReverseMap is chained. The registration that follows fills Title and Body from
            // Translation.
            CreateMap<Pelbefen.Web.DTO.HelpDesk.KnowledgeBasePost.KnowledgeBasePostDto, Pelbefen.Web.Console.Models.HelpDesk.KnowledgeBasePost.KnowledgeBasePostVM>()
                 .ForMember(dest => dest.Rate, opts => opts.Ignore())
                 .ForMember(dest => dest.Title, opts => opts.Ignore())
                 .ForMember(dest => dest.Body, opts => opts.Ignore())
                 .ReverseMap();

            // Title and Body are taken from Translation. When mapping back, Title is not written
            // to the DTO.
            CreateMap<Pelbefen.Web.DTO.HelpDesk.KnowledgeBasePost.KnowledgeBasePostDto, Pelbefen.Web.Console.Models.HelpDesk.KnowledgeBasePost.KnowledgeBasePostVM>()
                 .ForMember(dest => dest.Title, opts => opts.MapFrom(src => src.Translation.Title))
                 .ForMember(dest => dest.Body, opts => opts.MapFrom(src => src.Translation.Body))
                 .ReverseMap()
                 .ForMember(dest => dest.Title, opts => opts.Ignore());

            // A post view model and the inline translation view model exchange the members whose
            // names match, in both directions.
            CreateMap<Pelbefen.Web.Console.Models.HelpDesk.KnowledgeBasePost.KnowledgeBasePostVM, Pelbefen.Web.Console.Models.Settings.Translation.TranslationInlineVM>()
                 .ReverseMap();

            // The summary leaves Title out in this registration, and no ReverseMap is chained. The
            // next registration reads Title from Translation.Title.
            CreateMap<Pelbefen.Web.DTO.HelpDesk.KnowledgeBasePost.KnowledgeBasePostDto, Pelbefen.Web.Console.Models.HelpDesk.KnowledgeBasePost.KnowledgeBasePostSummaryVM>()
                    .ForMember(dest => dest.Title, opts => opts.Ignore());

            // The summary shows Translation.Title as its Title.
            CreateMap<Pelbefen.Web.DTO.HelpDesk.KnowledgeBasePost.KnowledgeBasePostDto, Pelbefen.Web.Console.Models.HelpDesk.KnowledgeBasePost.KnowledgeBasePostSummaryVM>()
                .ForMember(dest => dest.Title, opts => opts.MapFrom(src => src.Translation.Title))
                .ReverseMap()
                .ForMember(dest => dest.Title, opts => opts.Ignore());

            // A post view model becomes an UpdateKnowledgeBasePostRelationCommand, and the command
            // can become a view model again through ReverseMap. Every member is matched by name.
            CreateMap<Pelbefen.Web.Console.Models.HelpDesk.KnowledgeBasePost.KnowledgeBasePostVM, Pelbefen.Web.DTO.HelpDesk.KnowledgeBasePostRelation.Commands.UpdateKnowledgeBasePostRelationCommand>()
             .ReverseMap();
            #endregion

            #endregion

            #region Asset Computed Values
            // The display strings, the ARP version, the license flag and the application name are
            // not filled from the DTO.
            CreateMap<Pelbefen.Web.DTO.AgentsInventory.SoftwareScan.ScanArpDto, Pelbefen.Web.Console.Models.AssetManagement.SoftwareScan.ScanArpVM>()
               .ForPath(dest => dest.FirstSeenAsString, opts => opts.Ignore())
               .ForPath(dest => dest.LastSeenAsString, opts => opts.Ignore())
               .ForPath(dest => dest.EmailAddressAsString, opts => opts.Ignore())
               .ForPath(dest => dest.ProductAsString, opts => opts.Ignore())
               .ForPath(dest => dest.ProducerAsString, opts => opts.Ignore())
               .ForPath(dest => dest.ArpVersion, opts => opts.Ignore())
               .ForPath(dest => dest.IsLicenseAssigned, opts => opts.Ignore())
               .ForMember(dest => dest.ApplicationName, opts => opts.Ignore())

               .ReverseMap();

            #endregion


        }
    }

}
