/*
 * Maps directory-service groups and users onto local UserGroup, Person and Contact entities,
 * including typed custom attribute values, and reconciles the disabled flag of stored records
 * after a sync pass. All methods rely on the class's shared fields context, configuration,
 * domainController and dictionaries. Custom attributes flow in three steps:
 * Get*CustomMappingAttributes resolves attribute definitions for every non-standard mapping,
 * Map*CustomAttributes reads the mapped directory value for each definition, and
 * TryMap*CustomValue converts and stores it, swallowing conversion errors. The
 * MarkNotSynchronized* methods compare every stored object id for this domain and configuration
 * against a supplied collection, then disable or re-enable the matching records. The
 * Get*ToAddOrUpdate methods flatten entities into parameter objects.
 */
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions.Common;
using Pelbefen.BusinessLogic.Settings.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.AccessLevels;
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Domain.Entities.Core;
using Pelbefen.Domain.Entities.DataSources;
using Pelbefen.Domain.Entities.Dictionaries;
using Pelbefen.Domain.Entities.Synchronization;
using Pelbefen.Domain.Entities.UserGroups;
using Pelbefen.Domain.Entities.Users;
using Pelbefen.Shared;
using Pelbefen.Shared.Domain.Discovery;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using static Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions.Common.ITMBaseAction;

namespace Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.Domain.Entities.AccessLevels;
using Pelbefen.Domain.Entities.Core;
using Pelbefen.Domain.Entities.UserGroups;
using Pelbefen.Domain.Entities.Users;

public partial class DirectoryServiceSynchronizationService
{
    private async Task MapUserGroupAttributes(IDomainUserGroup ldapGroup, UserGroup group, List<DirectoryServiceFieldMapping> mappings)
    {
        // Ties the group to the current domain controller and sync configuration and records its
        // directory DN and object id; a null directory id is stored as an empty string.
        group.DomainControllerId = domainController.Id;
        group.DirectoryServiceDn = ldapGroup.DistinguishedName;
        group.DirectoryServiceObjectId = ldapGroup.Id ?? "";
        group.DirectoryServiceSynchronizationConfigurationId = configuration.Id;
        //Mapping for ManagedBy
        var managedByMapping = mappings.Where(x => x.DomainField == USER_GROUP_MANAGED_BY_PROPERTY_NAME).FirstOrDefault();
        bool isManagedByMapping = managedByMapping != null;
        List<DirectoryServiceFieldMapping> mappingsWithoutManaged = new List<DirectoryServiceFieldMapping>(mappings);
        mappingsWithoutManaged.RemoveAll(x => x.DomainField == USER_GROUP_MANAGED_BY_PROPERTY_NAME);
        AdFieldMappingService mappingService = new AdFieldMappingService(mappingsWithoutManaged);
        mappingService.MapFromDirectoryServiceObjectToObject(ldapGroup, group);
        // Without a ManagedBy mapping the existing ManagedBy ids on the group are left as they
        // were.
        if (!isManagedByMapping) return;
        var managedBy = ldapGroup.Property<string>(managedByMapping.DirectoryServiceField);
        if (!string.IsNullOrEmpty(managedBy))
        {
            // The same directory value is looked up both as a person and as a user group, and each
            // lookup fills its own field.
            group.ManagedByPersonId = await context.PersonDAORepository.GetPersonIdByDomain(domainController.Id, domainController.DomainControllerAddress, managedBy);
            group.ManagedByUserGroupId = await context.UserGroupRepository.GetUserGroupIdByDomain(domainController.Id, domainController.DomainControllerAddress, managedBy);
        }
        else
        {
            // An empty or missing directory value clears both manager references.
            group.ManagedByPersonId = null;
            group.ManagedByUserGroupId = null;
        }
    }
    private void MapPersonCustomAttributes(IDomainUser user, Person person, List<DirectoryServiceFieldMapping> mappings, List<AttributeDefinition> customAttributes)
    {
        // Each definition is matched to the mapping whose DomainField is "Person." plus its name.
        // For example, an attribute named CostCenter matches "Person.CostCenter". A value is
        // written only when one could be read from the directory user.
        foreach (var a in customAttributes)
        {
            object? sourceValue = null;
            //applying custom mapping for the object
            AdFieldMappingService mappingService = new AdFieldMappingService(mappings);
            var m = mappings.Where(x => x.DomainField == $"Person.{a.Name}").FirstOrDefault();
            if (mappingService.TryGetDirectoryServicePropertyValue(m, user, out sourceValue))
            {
                TryMapPersonCustomValue(person, a, sourceValue);
            }
        }
    }
    private void MapContactCustomAttributes(IDomainUser user, Contact contact, List<DirectoryServiceFieldMapping> mappings, List<AttributeDefinition> customAttributes)
    {
        // Same flow as MapPersonCustomAttributes, but matches mappings prefixed with "Contact."
        // and writes to the contact.
        foreach (var a in customAttributes)
        {
            object? sourceValue = null;
            //applying custom mapping for the object
            AdFieldMappingService mappingService = new AdFieldMappingService(mappings);
            var m = mappings.Where(x => x.DomainField == $"Contact.{a.Name}").FirstOrDefault();
            if (mappingService.TryGetDirectoryServicePropertyValue(m, user, out sourceValue))
            {
                TryMapContactCustomValue(contact, a, sourceValue);
            }
        }
    }
    /// <summary>
    /// Any exception from conversion makes this return false. Callers ignore the result, so one bad
    /// value skips that attribute and the loop continues. Convert runs before any assignment or
    /// Add, so a failed value leaves an existing record unchanged and adds no new one.
    /// </summary>
    private bool TryMapPersonCustomValue(Person person, AttributeDefinition a, object? v)
    {
        try
        {
            MapPersonCustomValue(person, a, v);
        }
        catch
        {
            return false;
        }
        return true;
    }
    private bool TryMapContactCustomValue(Contact contact, AttributeDefinition a, object? v)
    {
        try
        {
            MapContactCustomValue(contact, a, v);
        }
        catch
        {
            return false;
        }
        return true;
    }
    /// <summary>
    /// A null directory value returns early, so a cleared directory attribute does not clear the
    /// stored value.
    /// </summary>
    private void MapPersonCustomValue(Person person, AttributeDefinition a, object? v)
    {
        if (v == null) return;
        //One available value only
        PersonAttributeValue? av = person.AttributeValues.Where(x => x.AttributeId == a.Id).FirstOrDefault();
        bool isNew = av != null;
        if (av == null)
        {
            av = new PersonAttributeValue();
            av.Id = Guid.NewGuid();
            av.DataType = a.DataType;
            av.AttributeId = a.Id;
        }
        // Only the branch for the attribute's data type runs. Convert throws on unconvertible
        // input; for example, "yes" for a Bit attribute raises FormatException, which
        // TryMapPersonCustomValue catches.
        if (a.DataType == AttributeDataType.Bit) { av.BitValue = Convert.ToBoolean(v); }
        if (a.DataType == AttributeDataType.DateTime) { av.DateTimeValue = Convert.ToDateTime(v); }
        if (a.DataType == AttributeDataType.Numeric) { av.NumericValue = Convert.ToDouble(v); }
        if (a.DataType == AttributeDataType.Decimal) { av.DecimalValue = Convert.ToDecimal(v); }
        if (a.DataType == AttributeDataType.String) { av.StringValue = v?.ToString() ?? ""; }
        if (a.DataType == AttributeDataType.DictionaryValue)
        {
            // Finds the dictionary in the shared dictionaries list and matches the text
            // case-insensitively by lower-casing both sides, so "Warsaw" matches a dictionary
            // value "warsaw". With no dictionary or no match, DictionaryValueId is set to null,
            // overwriting any earlier id.
            var d = dictionaries.Where(x => x.Id == a.DictionaryDefinitionId).FirstOrDefault();
            av.DictionaryValueId = d?.Values.Where(x => (x.Value ?? "").ToLower() == (v?.ToString() ?? "").ToLower()).FirstOrDefault()?.Id;
        }
        if (a.DataType == AttributeDataType.FormattedTextValue) { av.StringValue = v?.ToString() ?? ""; }
        // A record is appended only when none existed for this attribute and AnyValuNotNull holds.
        // An existing record was already changed in place.
        if (!isNew && av.AnyValuNotNull) person.AttributeValues.Add(av);
    }
    /// <summary>
    /// Contact counterpart of MapPersonCustomValue with the same conversion, dictionary matching
    /// and append rule.
    /// </summary>
    private void MapContactCustomValue(Contact contact, AttributeDefinition a, object? v)
    {
        if (v == null) return;
        //One available value only
        ContactAttributeValue? av = contact.AttributeValues.Where(x => x.AttributeId == a.Id).FirstOrDefault();
        bool isNew = av != null;
        if (av == null)
        {
            av = new ContactAttributeValue();
            av.Id = Guid.NewGuid();
            av.DataType = a.DataType;
            av.AttributeId = a.Id;
        }
        if (a.DataType == AttributeDataType.Bit) { av.BitValue = Convert.ToBoolean(v); }
        if (a.DataType == AttributeDataType.DateTime) { av.DateTimeValue = Convert.ToDateTime(v); }
        if (a.DataType == AttributeDataType.Numeric) { av.NumericValue = Convert.ToDouble(v); }
        if (a.DataType == AttributeDataType.Decimal) { av.DecimalValue = Convert.ToDecimal(v); }
        if (a.DataType == AttributeDataType.String) { av.StringValue = v?.ToString() ?? ""; }
        if (a.DataType == AttributeDataType.DictionaryValue)
        {
            var d = dictionaries.Where(x => x.Id == a.DictionaryDefinitionId).FirstOrDefault();
            av.DictionaryValueId = d?.Values.Where(x => (x.Value ?? "").ToLower() == (v?.ToString() ?? "").ToLower()).FirstOrDefault()?.Id;
        }
        if (a.DataType == AttributeDataType.FormattedTextValue) { av.StringValue = v?.ToString() ?? ""; }
        if (!isNew && av.AnyValuNotNull) contact.AttributeValues.Add(av);
    }
    /// <summary>
    /// Loads every person object id stored for this domain controller and configuration. For each
    /// one, a scan checks whether any lookup entry's value, as a string, equals it. Null on either
    /// side compares as an empty string.
    /// </summary>
    private async Task MarkNotSynchronizedPersonsUserLoginsAndContactsAsDisabled(Dictionary<string, object?> usersLookup)
    {
        var persons = await context.PersonDAORepository.GetAllPersonDirectoryServiceObjectIdsByDomainId(configuration.DomainControllerId, configuration.Id);
        foreach (var objectId in persons)
        {
            bool isFound = usersLookup.Where(x => (x.Value?.ToString() ?? "") == (objectId ?? "")).Any();
            // The id is absent from the lookup, so the person, the user login and the contact
            // sharing it are all disabled.
            if (!isFound)
            {
                await context.PersonDAORepository.MarkAsDisabledByDirectoryServiceObjectId(objectId);
                await context.UserLoginRepository.MarkAsDisabledByDirectoryServiceObjectId(objectId);
                await context.ContactRepository.MarkAsDisabledByDirectoryServiceObjectId(objectId);
            }
            else
            {
                // The id is present, so all three records are re-enabled. This lets a reappearing
                // directory user become active again.
                await context.PersonDAORepository.UnMarkDisabledByDirectoryServiceObjectId(objectId);
                await context.UserLoginRepository.UnMarkDisabledByDirectoryServiceObjectId(objectId);
                await context.ContactRepository.UnMarkDisabledByDirectoryServiceObjectId(objectId);
            }
        }
    }
    /// <summary>
    /// Same reconciliation for workstations, matching stored ids against each supplied
    /// workstation's Id.
    /// </summary>
    private async Task MarkNotSynchronizedWorkstationsAsDisabled(List<IDomainWorkstation> workstations)
    {
        var objectIdentifiers = await context.DirectoryServiceWorkstation.GetAllWorkstationDirectoryServiceObjectIdsByDomainId(configuration.DomainControllerId, configuration.Id);
        foreach (var objectId in objectIdentifiers)
        {
            bool isFound = workstations.Where(x => (x.Id ?? "") == (objectId ?? "")).Any();
            if (!isFound)
            {
                await context.DirectoryServiceWorkstation.MarkAsDisabledByDirectoryServiceObjectId(objectId);
            }
            else
            {
                await context.DirectoryServiceWorkstation.UnMarkDisabledByDirectoryServiceObjectId(objectId);
            }
        }
    }
    /// <summary>
    /// Same reconciliation for user groups, matching stored ids against each parameter object's
    /// GUID.
    /// </summary>
    private async Task MarkNotSynchronizedUserGroupsAsDisabled(List<UserGroupAddOrUpdateParams> userGroups)
    {
        var objectIds = await context.UserGroupRepository.GetAllUserGroupObjectIdsByDomainId(configuration.DomainControllerId, configuration.Id);
        foreach (var objectId in objectIds)
        {
            bool isFound = userGroups.Where(x => (x.GUID ?? "") == (objectId ?? "")).Any();
            if (!isFound)
            {
                await context.UserGroupRepository.MarkAsDisabledByDirectoryServiceObjectId(objectId);
            }
            else
            {
                await context.UserGroupRepository.UnMarkDisabledByDirectoryServiceObjectId(objectId);
            }
        }
    }
    /// <summary>
    /// For each mapping outside the standard person fields, the name after the first dot is used.
    /// For example, "Person.CostCenter" gives "CostCenter", and a name with no dot gives an empty
    /// string. Only the first matching definition is kept, and names with no definition are
    /// skipped. Two mappings naming the same field add the definition twice.
    /// </summary>
    private async Task<List<AttributeDefinition>> GetPersonCustomMappingAttributes(List<DirectoryServiceFieldMapping> mappings)
    {
        List<AttributeDefinition> result = new List<AttributeDefinition>();
        foreach (var x in mappings)
        {
            if (!PERSON_STANDARD_FIELD_MAPPINGS.Contains(x.DomainField))
            {
                var fieldName = new string(x.DomainField.SkipWhile(c => c != '.').Skip(1).ToArray());
                var ad = (await context.AttributeDefinitionDAORepository.GetAllPersonAttributes(fieldName)).Data.FirstOrDefault();
                if (ad != null) result.Add(ad);
            }
        }
        return result;
    }
    /// <summary>
    /// Contact counterpart of GetPersonCustomMappingAttributes. It resolves each name with a
    /// single-definition lookup instead of taking the first item of a list.
    /// </summary>
    private async Task<List<AttributeDefinition>> GetContactCustomMappingAttributes(List<DirectoryServiceFieldMapping> mappings)
    {
        List<AttributeDefinition> result = new List<AttributeDefinition>();
        foreach (var x in mappings)
        {
            if (!CONTACT_STANDARD_FIELD_MAPPINGS.Contains(x.DomainField))
            {
                var fieldName = new string(x.DomainField.SkipWhile(c => c != '.').Skip(1).ToArray());
                var ad = await context.AttributeDefinitionDAORepository.GetContactAttribute(fieldName);
                if (ad != null) result.Add(ad);
            }
        }
        return result;
    }
    /// <summary>
    /// Person fields come from the person and contact details come from the contact. The city fills
    /// both UserAddressCity and UserAddressPlace, and the domain controller's name and address are
    /// attached.
    /// </summary>
    private ResourceAddOrUpdateParams GetPersonToAddOrUpdate(Person p, string? login, Contact c)
    {
        ResourceAddOrUpdateParams personParams = new ResourceAddOrUpdateParams()
        {
            Type = 1, // a person resource, as ITMAddOrUpdatePersonAction sends it
            LdapPath = p.DirectoryServiceDn,
            GUID = p.DirectoryServiceObjectId,
            Name = p.FullName,
            UserFirstName = p.FirstName,
            UserLastName = p.LastName,
            Disabled = p.Disabled,
            UserLogin = login,
            UserEmail = c.EmailAddress,
            UserMobilePhone = c.MobilePhone,
            UserAddressCity = c.AddressCity,
            UserAddressPostCode = c.AddressZipCode,
            UserAddressStreet = c.AddressStreet,
            UserAddressPlace = c.AddressCity,
            TelephoneNo = c.StationaryPhone,
            DomainControllerName = domainController.Name,
            DomainControllerAddress = domainController.DomainControllerAddress
        };
        personParams.PelbefenId = p.Id.ToString() ?? "";
        return personParams;
    }
    /// <summary>
    /// Converts the workstation's organizational unit id, last logon and manager id to strings for
    /// the parameter object, and copies its disabled flag.
    /// </summary>
    private DomainPCAddOrUpdateParams GetWorkstationToAddOrUpdate(DirectoryServiceWorkstation w)
    {
        DomainPCAddOrUpdateParams p = new DomainPCAddOrUpdateParams();
        p.OUId = w.OrganizationalStructureId.ToString() ?? "";
        p.LdapPath = w.DirectoryServiceDn;
        p.GUID = w.DirectoryServiceObjectId ?? "";
        p.Name = w.Name;
        p.Description = w.Description;
        p.LastLogon = w.LastLogon.ToString() ?? "";
        p.ManagedById = w.ManagedById.ToString() ?? "";
        p.Disabled = w.Disabled;
        return p;
    }
    /// <summary>
    /// A null member list yields null MemberIds rather than an empty list; otherwise each member
    /// Guid is converted to its string form.
    /// </summary>
    private UserGroupAddOrUpdateParams GetUserGroupToAddOrUpdate(UserGroup g, List<Guid>? memberIds)
    {
        UserGroupAddOrUpdateParams p = new UserGroupAddOrUpdateParams();
        p.OUId = g.OrganizationalStructureId.ToString() ?? "";
        p.LdapPath = g.DirectoryServiceDn;
        p.GUID = g.DirectoryServiceObjectId ?? "";
        p.Name = g.Name;
        p.Description = g.Description;
        p.MemberIds = memberIds?.Select(x => x.ToString())?.ToList();
        return p;
    }
    /// <summary>
    /// Inactive workstations are loaded by domain controller only, without the configuration filter
    /// used in MarkNotSynchronizedWorkstationsAsDisabled.
    /// </summary>
    private async Task<List<DomainPCAddOrUpdateParams>> GetAllDisabledWorkstations()
    {
        return (await context.DirectoryServiceWorkstation.GetAllInactiveByDomain(configuration.DomainControllerId))
            .Select(x => new DomainPCAddOrUpdateParams(x)).ToList();
    }
    /// <summary>
    /// Creates an unsaved conditional group with a fresh id and a name that quotes the source
    /// group's name.
    /// </summary>
    private UserConditionalGroup GetNewUserConditionalGroup(UserGroup g)
    {
        return new UserConditionalGroup()
        {
            Id = Guid.NewGuid(),
            Name = $"Dynamiczna grupa użytkowników dla grupy '{g.Name}'"
        };
    }
}
