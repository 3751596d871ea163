/*
 * Imports user groups from tabular source rows as a specialisation of the shared
 * DataFileImportService. InitObjects loads every user group, person and contact (with contact
 * relations) into local lists, and the member lookups search only these lists, so they find
 * nothing until it has run. For each row, GetNewObject creates an empty group and MapFields fills
 * it. MapValue sets the name and description, or resolves a comma-separated member list into
 * UserGroupMember entries. SaveNewObject and SaveUpdateObject then write the group through the
 * user group repository.
 */
using Microsoft.Extensions.Localization;
using Pelbefen.BusinessLogic.Common;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities;
using Pelbefen.Domain.Entities.AccessLevels.Levels;
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Domain.Entities.CMDB.VM;
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.Core;
using Pelbefen.Domain.Entities.Synchronization.DataSource;
using Pelbefen.Domain.Entities.Translations;
using Pelbefen.Domain.Entities.Users;
using Pelbefen.Domain.Entities.UserGroups;
using Pelbefen.Shared;
using Pelbefen.Utilities.DataQueries;

namespace Pelbefen.BusinessLogic.CMDB.Services;
using Person = Pelbefen.Domain.Entities.Users.Person;

public class UserGroupDataFileImportService : DataFileImportService
{
    /// <summary>
    /// Supplies the localised label text for the three destination attributes.
    /// </summary>
    private readonly IStringLocalizer<SharedResource> sharedLocalizer;

    /// <summary>
    /// Lists filled by InitObjects; a member who is not in the store when it runs cannot be
    /// matched.
    /// </summary>
    protected List<UserGroup> userGroups { get; set; } = [];
    protected List<Person> persons { get; set; } = [];
    protected List<Contact> contacts { get; set; } = [];

    public UserGroupDataFileImportService(DAOContext context, IStringLocalizer<SharedResource> sharedLocalizer, Microsoft.Extensions.Logging.ILogger<DataFileImportService> logger, Microsoft.Extensions.DependencyInjection.IServiceScopeFactory scopeFactory) : base(context, logger, scopeFactory)
    {
        this.sharedLocalizer = sharedLocalizer;
    }

    protected override async Task<bool> InitObjects()
    {
        userGroups = (await context.UserGroupRepository.GetAllAsync()).Data;
        persons = (await context.PersonDAORepository.GetAllAsync()).Data;
        // ContactRelation is loaded with each contact because FindPersonByEmail follows it from a
        // contact to its person.
        contacts = (await context.ContactRepository.GetAllAsync(new DataQuery().AddWith("ContactRelation"))).Data;

        userGroups.ForEach(x => { models.Add(x); });
        return true;
    }

    /// <summary>
    /// Fixed ids keep the three attributes identical on every call, while each label is localised
    /// at call time.
    /// </summary>
    protected override async Task<List<AttributeDefinition>> GetDestinationAttributes()
    {
        return
        [
            new() { Id = new Guid("B1F71B48-9C73-45E7-AE4A-961437728035"), Name = "Name", Label = Translation.Create("Name", "Name", sharedLocalizer["Name"].Value), SystemAttributeCode = SystemAttributeCode.IssueReporterUserGroup },
            new() { Id = new Guid("8166B5A3-F9D7-4E2E-8488-DC163DE04DBE"), Name = "UserGroupDescription", Label = Translation.Create("UserGroupDescription", "Description", sharedLocalizer["Description"].Value), SystemAttributeCode = SystemAttributeCode.IssueReporterUserGroup },
            new() { Id = new Guid("3D3C1E04-FF5C-455C-99A4-275726A26C61"), Name = "UserGroupMembers", Label = Translation.Create("UserGroupMembers", "Members", sharedLocalizer["Members"].Value), SystemAttributeCode = SystemAttributeCode.IssueReporterUserGroup },
        ];
    }

    /// <summary>
    /// The group starts with an empty member list so PrepareMemberList can add to it; null is
    /// returned instead of a partly mapped group when MapFields reports failure.
    /// </summary>
    protected override async Task<BaseModel> GetNewObject(string[] sourceObject, List<DataSourceAttributePair> mappings)
    {
        UserGroup result = new UserGroup();
        result.UserGroupMember = [];
        result.Id = Guid.NewGuid();

        if (!await this.MapFields(sourceObject, result, mappings))
        {
            return null;
        }

        return result;
    }

    /// <summary>
    /// Compares case-insensitively against "FIRST LAST" first, then "LAST FIRST", joined by exactly
    /// one space; input "a b" matches FirstName "A", LastName "B" in the first pass, or FirstName
    /// "B", LastName "A" in the second. The first match in list order wins, and empty input gives
    /// null.
    /// </summary>
    private Person? FindPersonByName(string userName)
    {
        Person? person = null;
        if (!string.IsNullOrEmpty(userName))
        {
            person = persons.Where((x) => x.FirstName.ToUpper() + " " + x.LastName.ToUpper() == userName.ToUpper()).FirstOrDefault();
            if (person != null)
            {
                return person;
            }

            person = persons.Where((x) => x.LastName.ToUpper() + " " + x.FirstName.ToUpper() == userName.ToUpper()).FirstOrDefault();

            return person;
        }

        return person;
    }

    /// <summary>
    /// UserLogins is a comma-separated list whose entries are trimmed and upper-cased, so a stored
    /// " abc , def" matches input "Def"; the input itself is upper-cased but not trimmed, and the
    /// first matching person wins.
    /// </summary>
    private Person? FindPersonByLogin(string userLogin)
    {
        if (!string.IsNullOrEmpty(userLogin))
        {
            foreach (Person cUser in persons)
            {
                List<string> userLogins = cUser.UserLogins.Split(",", StringSplitOptions.RemoveEmptyEntries).Select((l) => l.Trim().ToUpper()).ToList();
                if (userLogins.Contains(userLogin.ToUpper()))
                {
                    return cUser;
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Takes the first contact whose email equals the input ignoring case, then the first of its
    /// relations carrying a PersonId, and returns the cached person with that id; it is null when
    /// no contact matches or the contact links to no person.
    /// </summary>
    private Person? FindPersonByEmail(string userMail)
    {
        Person? person = null;
        if (!string.IsNullOrEmpty(userMail))
        {
            Contact? contact = contacts.Where((x) => x.EmailAddress != null && x.EmailAddress.ToUpper() == userMail.ToUpper()).FirstOrDefault();


            if (contact != null)
            {
                Guid? personId = contact.ContactRelation.Where(x => x.PersonId.HasValue).Select(x => x.PersonId).FirstOrDefault();
                if (personId.HasValue)
                {
                    person = persons.Where(x => x.Id == personId).FirstOrDefault();
                }
            }
        }

        return person;
    }

    private void PrepareMemberList(UserGroup userGroup, string strMembers)
    {
        List<string> members = strMembers.Split(",", StringSplitOptions.RemoveEmptyEntries).Select((p) => p.Trim()).ToList();

        if (members.Count > 0)
        {
            foreach (string cMemberName in members)
            {
                Person? user = null;
                user = this.FindPersonByName(cMemberName);
                if (user == null)
                {
                    user = this.FindPersonByEmail(cMemberName);
                }

                if (user == null)
                {
                    user = this.FindPersonByLogin(cMemberName);
                }

                if (user != null && !userGroup.UserGroupMember.Any(x => x.PersonId == user.Id))
                {
                    UserGroupMember member = new UserGroupMember();
                    member.Id = Guid.NewGuid();
                    member.UserGroupId = userGroup.Id;
                    member.PersonId = user.Id;
                    userGroup.UserGroupMember.Add(member);
                }
            }
        }
    }

    /// <summary>
    /// Null becomes an empty string and every value is trimmed; propertyValue is replaced as well,
    /// so the uniqueness check and TrySetPropertyValue below receive the trimmed string.
    /// </summary>
    protected override async Task<bool> MapValue(AttributeDefinition destinationAttribute, BaseModel destinationObject, object? propertyValue)
    {
        string value = propertyValue?.ToString()?.Trim() ?? "";
        propertyValue = value;

        // A single name value fills Name, DisplayName and DisplayValue alike.
        if (destinationAttribute.Name == "Name")
        {
            (destinationObject as UserGroup).Name = value;
            (destinationObject as UserGroup).DisplayName = value;
            (destinationObject as UserGroup).DisplayValue = value;
        }
        else if (destinationAttribute.Name == "UserGroupDescription")
        {
            (destinationObject as UserGroup).Description = value;
        }
        else if (destinationAttribute.Name == "UserGroupMembers")
        {
            // Members are appended to the group's existing UserGroupMember list rather than
            // replacing it.
            PrepareMemberList(destinationObject as UserGroup, value);
        }
        else
        {
            // Other attributes are set by property name; when the attribute is unique and the
            // check fails, false is returned before anything is written.
            if (destinationAttribute.Unique)
            {
                if (!await CheckUniqAttribute(destinationAttribute, destinationObject, propertyValue))
                {
                    return false;
                }
            }

            TrySetPropertyValue(destinationObject, destinationAttribute.Name, propertyValue);
        }

        return true;
    }

    protected async override Task<bool> SaveNewObject(BaseModel model)
    {
        UserGroup newUG = model as UserGroup;

        await this.context.UserGroupRepository.AddAsync(newUG);
        // Keeps the group list loaded in InitObjects in step with the newly added group.
        this.userGroups.Add(newUG);

        return true;
    }

    protected async override Task<bool> SaveUpdateObject(BaseModel model)
    {
        UserGroup editUG = model as UserGroup;

        await this.context.UserGroupRepository.EditAsync(editUG);

        return true;
    }

    /// <summary>
    /// Accepts any count, so user group imports are never limited by license.
    /// </summary>
    protected async override Task<bool> CheckLicense(int numberOfNewItems)
    {
        return true;
    }
}
