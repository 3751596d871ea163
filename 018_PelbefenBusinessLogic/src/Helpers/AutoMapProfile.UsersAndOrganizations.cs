/*
 * Registers AutoMapper maps between the user, identity, organization, notification and dictionary
 * entities and their DTOs and create or update commands, grouped into private methods by area.
 * Each method only adds maps to this profile, and the maps take effect once AutoMapper builds its
 * configuration from it. Entity-to-DTO maps shape read results, while command-to-entity maps turn
 * incoming commands into entities. The ForPath entries set only the Id of a nested related entity,
 * so an id sent in a command becomes a stub reference to that entity.
 */
using AutoMapper;

using Pelbefen.Domain.Entities.Core;
using Pelbefen.Domain.Entities.Dictionaries;
using Pelbefen.Domain.Entities.Organizations;
using Pelbefen.Domain.Entities.Users;
using Pelbefen.Web.DTO.CMDB.OrganizationContractBillingRate.Commands;
using Pelbefen.Web.DTO.Core.LocationStructure;
using Pelbefen.Web.DTO.Core.NotificationTemplate;
using Pelbefen.Web.DTO.Core.NotificationTemplate.Commands;
using Pelbefen.Web.DTO.Core.Organization;
using Pelbefen.Web.DTO.Core.Organization.Commands;
using Pelbefen.Web.DTO.Core.OrganizationalStructure;
using Pelbefen.Web.DTO.Core.OrganizationalStructure.Commands;
using Pelbefen.Web.DTO.Core.OrganizationContractBillingRate;
using Pelbefen.Web.DTO.Core.OrganizationContractBillingRateUnitMultiplier;
using Pelbefen.Web.DTO.Core.OrganizationContractBillingRateUnitMultiplier.Commands;
using Pelbefen.Web.DTO.Core.OrganizationPerson;
using Pelbefen.Web.DTO.Core.OrganizationPerson.Commands;
using Pelbefen.Web.DTO.Core.OrganizationType;
using Pelbefen.Web.DTO.Core.OrganizationType.Commands;
using Pelbefen.Web.DTO.Core.Person;
using Pelbefen.Web.DTO.Core.Person.Commands;
using Pelbefen.Web.DTO.Core.UserGroup;
using Pelbefen.Web.DTO.Core.UserGroup.Commands;
using Pelbefen.Web.DTO.Core.UserIdentity;
using Pelbefen.Web.DTO.Core.UserIdentity.Commands;
using Pelbefen.Web.DTO.Core.UserLogin;
using Pelbefen.Web.DTO.Core.UserLogin.Commands;
using Pelbefen.Web.DTO.Settings.Dictionary;
using Pelbefen.Web.DTO.Settings.Dictionary.Commands;


namespace Pelbefen.BusinessLogic.Helpers;

public partial class AutoMapProfile : Profile
{
    private void MapCoreUser()
    {
        // QrCode2FAUri and Key2FA come from calls to GetQrCodeUri and GetSecretKey on the
        // UserLogin, so both methods run each time a UserLogin is mapped to a DTO.
        CreateMap<UserLogin, UserLoginDto>()
            .ForPath(x => x.QrCode2FAUri, y => y.MapFrom(x => x.GetQrCodeUri()))
            .ForPath(x => x.Key2FA, y => y.MapFrom(x => x.GetSecretKey()));
        // DefaultUserIdentityId becomes a UserIdentity object whose only set member is Id. Each id
        // in UserIdentitiesIds becomes its own stub, so ids 3 and 7 yield two identities with Id 3
        // and Id 7.
        CreateMap<UpdateUserLoginCommand, UserLogin>()
            .ForPath(x => x.DefaultUserIdentity.Id, y => y.MapFrom(x => x.DefaultUserIdentityId))
            .ForPath(x => x.UserIdentity, opt => opt.MapFrom(src => src.UserIdentitiesIds.Select(z => new Pelbefen.Domain.Entities.Users.UserIdentity { Id = z })));
        // Maps a stored UserLogin back into the update command's shape. With no custom rules, only
        // members whose names match are copied.
        CreateMap<UserLogin, UpdateUserLoginCommand>();
        // Unlike the update map, the default identity comes from the command's DefaultUserIdentity
        // object rather than from an id. The identity list is built from ids the same way as in
        // the update map.
        CreateMap<CreateUserLoginCommand, UserLogin>()
            .ForMember(x => x.DefaultUserIdentity, y => y.MapFrom(x => x.DefaultUserIdentity != null ? x.DefaultUserIdentity : null))
            .ForPath(x => x.UserIdentity, opt => opt.MapFrom(src => src.UserIdentitiesIds.Select(z => new Pelbefen.Domain.Entities.Users.UserIdentity { Id = z })));
        // Both password-change maps ignore the identity links and DralaDexId. When a command
        // is mapped onto a loaded UserLogin, those fields keep their stored values instead of
        // being overwritten by defaults from a command that does not carry them.
        CreateMap<ChangeUserLoginPasswordCommand, UserLogin>()
            .ForMember(x => x.DefaultUserIdentity, y => y.Ignore())
            .ForMember(x => x.UserIdentity, y => y.Ignore())
            .ForMember(x => x.DralaDexId, y => y.Ignore());
        CreateMap<ChangeUserLoginPasswordFirstTimeCommand, UserLogin>()
            .ForMember(x => x.DefaultUserIdentity, y => y.Ignore())
            .ForMember(x => x.UserIdentity, y => y.Ignore())
            .ForMember(x => x.DralaDexId, y => y.Ignore());

        // All three sources turn PersonId into a Person stub carrying only that Id.
        CreateMap<CreateUserIdentityCommand, UserIdentity>().ForPath(x => x.Person.Id, y => y.MapFrom(x => x.PersonId));
        CreateMap<UpdateUserIdentityCommand, UserIdentity>().ForPath(x => x.Person.Id, y => y.MapFrom(x => x.PersonId));
        CreateMap<UserIdentityForCreationDto, UserIdentity>().ForPath(x => x.Person.Id, y => y.MapFrom(x => x.PersonId));
        // PreserveReferences makes AutoMapper reuse the DTO already created for a source instance
        // it has seen. Identities that reach each other through related objects then map without
        // endless recursion.
        CreateMap<UserIdentity, UserIdentityDto>().PreserveReferences();
        // ReverseMap also registers the DTO-to-entity direction with the same member matching.
        CreateMap<UserIdentityRole, UserIdentityRoleDto>().ReverseMap();
    }

    private void MapCoreOrganization()
    {
        // Both directions use plain name matching. The command maps below instead link
        // OrganizationType through an id stub.
        CreateMap<Organization, OrganizationDto>().ReverseMap();
        CreateMap<UpdateOrganizationCommand, Organization>()
            .ForPath(x => x.OrganizationType.Id, opt => opt.MapFrom(src => src.OrganizationTypeId));
        CreateMap<CreateOrganizationCommand, Organization>()
            .ForPath(x => x.OrganizationType.Id, opt => opt.MapFrom(src => src.OrganizationTypeId));
    }

    private void MapCoreOrganizationType()
    {
        CreateMap<OrganizationType, OrganizationTypeDto>();
        CreateMap<UpdateOrganizationTypeCommand, OrganizationType>();
        CreateMap<CreateOrganizationTypeCommand, OrganizationType>();
    }

    private void MapCoreOrganizationalStructure()
    {
        CreateMap<OrganizationalStructure, OrganizationalStructureDto>();
        CreateMap<UpdateOrganizationalStructureCommand, OrganizationalStructure>();
        CreateMap<CreateOrganizationalStructureCommand, OrganizationalStructure>();
    }

    private void MapCoreLocationStructure()
    {
        CreateMap<LocationStructure, LocationStructureDto>();
    }

    private void MapCoreOrganizationalPerson()
    {
        // The organization id is written to both the Organization navigation stub and the scalar
        // OrganizationId, so both carry the same value. Person is linked only through a stub.
        CreateMap<CreateOrganizationPersonCommand, OrganizationPerson>()
            .ForPath(x => x.Person.Id, opt => opt.MapFrom(src => src.PersonId))
            .ForPath(x => x.Organization.Id, opt => opt.MapFrom(src => src.OrganizationId))
            .ForMember(x => x.OrganizationId, opt => opt.MapFrom(src => src.OrganizationId));
        CreateMap<UpdateOrganizationPersonCommand, OrganizationPerson>()
            .ForPath(x => x.Person.Id, opt => opt.MapFrom(src => src.PersonId))
            .ForPath(x => x.Organization.Id, opt => opt.MapFrom(src => src.OrganizationId))
            .ForMember(x => x.OrganizationId, opt => opt.MapFrom(src => src.OrganizationId));
        // Both DTO shapes for a person's organization link map in either direction by name.
        CreateMap<OrganizationPerson, OrganizationPersonDto>().ReverseMap();
        CreateMap<OrganizationPerson, OrganizationChartPersonDto>().ReverseMap();
    }

    private void MapCoreOrganizationalContractBillingRate()
    {
        // The update command maps straight onto the billing rate entity by member name.
        CreateMap<UpdateOrganizationContractBillingRateCommand, OrganizationContractBillingRate>();
        CreateMap<OrganizationContractBillingRate, OrganizationContractBillingRateDto>().ReverseMap();
        // The unit multiplier command maps are bidirectional, so an entity can also be mapped back
        // into a command.
        CreateMap<CreateOrganizationContractBillingRateUnitMultiplierCommand, OrganizationContractBillingRateUnitMultiplier>().ReverseMap();
        CreateMap<UpdateOrganizationContractBillingRateUnitMultiplierCommand, OrganizationContractBillingRateUnitMultiplier>().ReverseMap();
        CreateMap<OrganizationContractBillingRateUnitMultiplier, OrganizationContractBillingRateUnitMultiplierDto>().ReverseMap();
    }

    private void MapCoreNotifications()
    {
        // Templates map both ways with the DTO. Commands map one way, into the entity.
        CreateMap<NotificationTemplate, NotificationTemplateDto>().ReverseMap();
        CreateMap<CreateNotificationTemplateCommand, NotificationTemplate>();
        CreateMap<UpdateNotificationTemplateCommand, NotificationTemplate>();
    }

    private void MapDictionaries()
    {
        CreateMap<CreateDictionaryDefinitionCommand, DictionaryDefinition>();
        CreateMap<UpdateDictionaryDefinitionCommand, DictionaryDefinition>();
        // Dictionary values map only from DTO to entity here.
        CreateMap<DictionaryValueDto, DictionaryValue>();
        CreateMap<DictionaryDefinition, DictionaryDefinitionDto>();
        // Conditional group entries map in both directions by member name.
        CreateMap<DictionaryValueUserConditionalGroupDto, DictionaryValueUserConditionalGroup>().ReverseMap();
    }
}
