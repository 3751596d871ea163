/*
 * Holds a person's record: names, identity numbers, employment dates, directory links, agent flags
 * and related collections. UpdateAttributeValue takes one incoming attribute value. It either
 * writes a dedicated property, picked by the definition's system attribute code, or writes rows in
 * AttributeValues, where a select-type attribute is kept as one row per chosen dictionary value or
 * string. MapDictionaryAttributes works the other way: it folds those per-choice rows into one row
 * per attribute that holds the whole selection as a list. Both methods, and UpdateContacts, change
 * the person's collections in place.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pelbefen.Shared;
using Pelbefen.Shared.Reports;
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.Core;
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Domain.Entities.Configurations;
using Pelbefen.Domain.Entities.DataSources;
using Pelbefen.Domain.Entities.Organizations;
using Pelbefen.Domain.Entities.UserGroups;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition;

namespace Pelbefen.Domain.Entities.Users;

public class Person
    :
    BaseModel
    , INameable
    , IAttributeModel
    , ICloneable
{
    /// <summary>
    /// Each new person gets a fresh Guid as Id and four empty collections, while Contacts,
    /// DeputyManagers and ConfigurationOverrides stay null until something assigns them.
    /// </summary>
    public Person()
    {
        this.Id = Guid.NewGuid();
        OrganizationPerson = new List<OrganizationPerson>();
        UserIdentity = new List<UserIdentity>();
        UserGroupMember = new List<UserGroupMember>();
        AttributeValues = new List<PersonAttributeValue>();
    }
    /// <summary>
    /// Like the parameterless constructor, this one starts AttributeValues as an empty list.
    /// UpdateAttributeValue's generic paths can then add rows to it, and MapDictionaryAttributes
    /// has nothing to group until rows exist.
    /// </summary>
    public Person(string firstName,string lastName,Guid dralaDexId)
    {
        OrganizationPerson = new List<OrganizationPerson>();
        UserIdentity = new List<UserIdentity>();
        UserGroupMember = new List<UserGroupMember>();
        AttributeValues = new List<PersonAttributeValue>();
        FirstName = firstName;
        LastName = lastName;
        this.Id = Guid.NewGuid();
        DralaDexId = dralaDexId;
    }

    public string FirstName { get; set; }
    public string LastName { get; set; }
    public string? DisplayName { get; set; } // if null use FirstName/LastName 
    public string DisplayValue { get; set; }

    public string? IdentificationNumber { get; set; }

    public string? NationalIdNumber { get; set; }
    // This field will be used in searching and reporting to combine all UserLogin field names on one place
    public string? UserLogins { get; set; }
    public string? OrganizationalStructures { get; set; }

    /// <summary>
    /// An empty DisplayName falls back to the name parts just as null does, so DisplayName "" with
    /// FirstName "X" and LastName "Y" gives "X Y".
    /// </summary>
    public string FullName
    {
        get
        {
            if (!string.IsNullOrEmpty(DisplayName))
                return DisplayName;
            // A null or empty part still leaves the separating space, so a null FirstName with
            // LastName "Y" gives " Y".
            return $"{FirstName} {LastName}";
        }
    }

    public byte? Gender { get; set; }

    public Guid? PhotoFileResourceId { get; set; }

    public string? DirectoryServiceDn { get; set; }
    public string? DirectoryServiceObjectId { get; set; }
    public Guid? DomainControllerId { get; set; }
    public Guid? DirectoryServiceSynchronizationConfigurationId { get; set; }
    public DomainController DomainController { get; set; }

    public bool Disabled { get; set; }
    public DateTime? DisabledDate { get; set; }
    public bool Absent { get; set; }

    /// <summary>
    /// Flag if person is Agent, Service Desk operator etc..
    /// </summary>
    public bool IsAgentServiceDesk { get; set; }

    /// <summary>
    /// Flag if person is Agent, Management operator etc..
    /// </summary>
    public bool IsAgentManagement { get; set; }

    public bool BusinessApprover { get; set; }
    public DateTime? RemovedDate { get; set; }
    public Guid? RemovedById { get; set; }
    public DateTime? EmploymentEnd { get; set; } = null;
    public DateTime? EmploymentStart { get; set; } = null;
    public DateTime? LastLoginDate { get; set; }
    public Guid? SystemCode { get; set; }

    public LanguageCode Language { get; set; }
    #region DirectoryServiceSync properties

    public string? ExternalKey { get; set; }
    public string? ExternalName { get; set; }
    public string? JiraUserId { get; set; }
    public string? Notes { get; set; }
    public bool IsVIP { get; set; }

    #endregion

    #region relations
    public List<Contact>? Contacts { get; set; }
    public ICollection<OrganizationPerson> OrganizationPerson { get; set; }
    public ICollection<UserIdentity> UserIdentity { get; set; }
    public ICollection<DeputyManager> DeputyManagers { get; set; }
    public ICollection<DeputyManager> DeputedBy { get; set; }

    public ICollection<UserGroupMember> UserGroupMember { get; set; }

    public List<PersonAttributeValue> AttributeValues { get; set; }
    public ICollection<ConfigurationOverride>? ConfigurationOverrides { get; set; }

    public Guid? AgentConfigurationGroupId { get; set; }
    public ConfigurationGroup AgentConfigurationGroup { get; set; }
    #endregion

    /// <summary>
    /// Unlike FullName, this ignores DisplayName and always joins the two parts with one space.
    /// </summary>
    public string Name
    {
        get
        {
            return FirstName + " " + LastName;
        }
    }

    /// <summary>
    /// Returns the same text as Name, whatever languageCode is passed.
    /// </summary>
    public String GetName(LanguageCode languageCode)
    {
        return FirstName + " " + LastName;
    }


    /// <summary>
    /// True when either part is null or empty, which is when Name, and FullName without a
    /// DisplayName, carry a stray leading or trailing space.
    /// </summary>
    public bool IsNullOrEmptyFirstNameOrLastName
    {
        get
        {
            return String.IsNullOrEmpty(FirstName) || String.IsNullOrEmpty(LastName);
        }
    }


    public string? RedmineUserId {get; set; }

    public List<Guid>? CurrentUserLogins { get; set; }

    /// <summary>
    /// Makes Contacts match contactIds by Id, so Contacts {A,B} with ids {B,C} adds C and removes
    /// A. Each added Contact carries only its Id.
    /// </summary>
    public void UpdateContacts(IEnumerable<Guid> contactIds)
    {
        // Both constructors leave Contacts null, so the list is created here on first use.
        if (Contacts == null)
            Contacts = new List<Contact>();

        // This query is lazy and is evaluated while the loop below adds, so an id repeated in
        // contactIds finds the contact added a moment before and is added only once.
        var toAdd = contactIds.Where(i => !Contacts.Any(c => c.Id == i));
        // This list is materialized so that removing from Contacts does not change a sequence
        // still being enumerated.
        var toDel = Contacts.Where
        (
            c => !contactIds.Any(i => c.Id == i)
        ).ToList();

        foreach (var id in toAdd)
            Contacts.Add(new Contact() { Id = id });
        foreach (var c in toDel)
            Contacts.Remove(c);

    }


    /// <summary>
    /// System attribute codes write a dedicated property and return at once, so those values never
    /// reach AttributeValues. Any other attribute is stored as rows, chosen by control type and
    /// data type. A select control whose data type is neither DictionaryValue nor String matches no
    /// branch and leaves the person unchanged.
    /// </summary>
    public void UpdateAttributeValue(AttributeDefinition attributeDefeinition, AttributeValueForManipulationDto attVal)
    {
        if (attributeDefeinition.SystemAttributeCode == SystemAttributeCode.PersonFirstName)
        {
            FirstName = attVal.StringValue;
            return;
        }
        if (attributeDefeinition.SystemAttributeCode == SystemAttributeCode.PersonLastName)
        {
            LastName = attVal.StringValue;
            return;
        }
        if (attributeDefeinition.SystemAttributeCode == SystemAttributeCode.PersonEmploymentEndDate)
        {
            EmploymentEnd = attVal.DateTimeValue;
            return;
        }
        if (attributeDefeinition.SystemAttributeCode == SystemAttributeCode.PersonEmploymentStartDate)
        {
            EmploymentStart = attVal.DateTimeValue;
            return;
        }
        if (attributeDefeinition.SystemAttributeCode == SystemAttributeCode.PersonNotes)
        {
            Notes = attVal.StringValue;
            return;
        }
        if (attributeDefeinition.SystemAttributeCode == SystemAttributeCode.PersonIsVIP)
        {
            // A null BitValue is stored as false, because IsVIP is not nullable.
            IsVIP = attVal.BitValue ?? false;
            return;
        }
        if (attributeDefeinition.SystemAttributeCode == SystemAttributeCode.PersonDeputies)
        {
            // There are three cases. A non-empty list rebuilds DeputyManagers, an empty list
            // clears it to null, and a null list leaves it unchanged.
            if (attVal.IdValueList?.Any() ?? false)
            {
                // The lambda reads the old DeputyManagers, and ToList runs before the assignment,
                // so each deputy keeps the IsTemporal flag of an existing matching pair. Existing
                // (Id, X, temporal) with list [X, Y] gives X temporal and Y not.
                DeputyManagers = attVal.IdValueList.Select(deputyId =>
                {
                    var add = new DeputyManager()
                    {
                        ManagerId = Id,
                        DeputyId = deputyId,
                        IsTemporal = DeputyManagers?.Where(x => x.ManagerId == Id && x.DeputyId == deputyId).FirstOrDefault()?.IsTemporal ?? false 
                    };
                    return add;
                }).ToList();
                return;
            }
            else if (attVal.IdValueList != null)
            {
                DeputyManagers = null;
                return;
            }
            return;
        }
        if (attributeDefeinition.SystemAttributeCode == SystemAttributeCode.PersonContacts)
        {
            // Passes the list to UpdateContacts, which adds and removes contacts by Id rather than
            // replacing the list.
            UpdateContacts(attVal.IdValueList);
            return;
        }
        if (attributeDefeinition.SystemAttributeCode == SystemAttributeCode.PersonIdentificationNumber)
        {
            IdentificationNumber = attVal.StringValue;
            return;
        }
        if (attributeDefeinition.SystemAttributeCode == SystemAttributeCode.PersonNationalIdNumber)
        {
            NationalIdNumber = attVal.StringValue;
            return;
        }
        if (attributeDefeinition.SystemAttributeCode == SystemAttributeCode.PersonExternalKey)
        {
            ExternalKey = attVal.StringValue;
            return;
        }
        if (attributeDefeinition.SystemAttributeCode == SystemAttributeCode.PersonPhoto)
        {
            PhotoFileResourceId = attVal.IdValue;
            return;
        }
        if (attributeDefeinition.SystemAttributeCode == SystemAttributeCode.PersonUserLogin)
        {
            // Stores the incoming list reference itself, null included.
            CurrentUserLogins = attVal.IdValueList;
            return;
        }
        if (attributeDefeinition.SystemAttributeCode == SystemAttributeCode.PersonOrganizationPerson)
        {
            // Replaces the collection with entries that carry only an Id, and a null list leaves
            // OrganizationPerson null.
            OrganizationPerson = attVal.IdValueList?.Select(x => new OrganizationPerson() { Id = x })?.ToList();
            return;
        }
        if (attributeDefeinition.SystemAttributeCode == SystemAttributeCode.PersonLanguage)
        {
            // Without a NumericValue nothing changes. The generic branches below are in the same
            // else-if chain, so no attribute row is written either.
            if (attVal.NumericValue.HasValue)
            {
                // Converted through int to the enum, so NumericValue 2 becomes the LanguageCode
                // whose value is 2.
                Language = (LanguageCode)(int)attVal.NumericValue.Value;
                return;
            }
        }
        else if
        (
            attributeDefeinition.ControlType != AttributeControlType.SingleSelect
            &&
            attributeDefeinition.ControlType != AttributeControlType.MultiSelect
        )
        {
            // Reuses the person's existing row for this attribute, or creates one that carries the
            // person's DralaDexId.
            var valueForDeletion = AttributeValues.FirstOrDefault(c => c.AttributeId == attVal.AttributeId);
            valueForDeletion ??= new PersonAttributeValue()
            {
                Id = Guid.NewGuid(),
                DralaDexId = this.DralaDexId
            };

            // Every typed value field is copied from the DTO, so a field the DTO leaves null
            // overwrites any earlier value on the reused row.
            valueForDeletion.BitValue = attVal.BitValue;
            valueForDeletion.AttributeId = attVal.AttributeId;
            valueForDeletion.DataType = (AttributeDataType)attVal.DataType;
            valueForDeletion.BitValue = attVal.BitValue;
            valueForDeletion.DateTimeValue = attVal.DateTimeValue;
            valueForDeletion.DictionaryValueId = attVal.DictionaryValueId;
            valueForDeletion.NumericValue = attVal.NumericValue;
            valueForDeletion.StringValue = attVal.StringValue;
            valueForDeletion.DecimalValue = attVal.DecimalValue;

            // Only a newly created row is added, so each non-select attribute keeps at most one
            // row.
            if (!AttributeValues.Any(c => c.AttributeId == attVal.AttributeId))
                AttributeValues.Add(valueForDeletion);
        }
        // Add or update MultiSelect dictionary attribute
        else if (attributeDefeinition.DataType == AttributeDataType.DictionaryValue)
        {
            //Deleting AttributeValues which are in DB, but are not present in Dto (after user change)
            var valuesForDeletion = AttributeValues
                .Where(
                    c => c.AttributeId == attVal.AttributeId && !(attVal.DictionaryValueIds.Any(y => y == c.DictionaryValueId))
                ).ToList();

            // The deletion list above was built before these additions, so rows added here cannot
            // be removed below. Stored {D1,D2} with DTO {D2,D3} keeps D2, adds D3 and removes D1.
            foreach (var id in attVal.DictionaryValueIds)
            {
                var val = AttributeValues.FirstOrDefault(c => c.AttributeId == attVal.AttributeId && c.DictionaryValueId == id);

                val ??= new PersonAttributeValue()
                {
                    Id = Guid.NewGuid(),
                    DralaDexId = this.DralaDexId
                };
                val.AttributeId = attVal.AttributeId;
                val.DataType = (AttributeDataType)attVal.DataType;
                val.DictionaryValueId = id;
                // A row is added only when none exists for this attribute and value, so a value
                // repeated in DictionaryValueIds yields one row.
                if (!AttributeValues.Any(c => c.AttributeId == attVal.AttributeId && c.DictionaryValueId == id))
                {
                    AttributeValues.Add(val);
                }
            }
            /// Delete AttributeValues that are in records, but not selected in retrieved DTO (user deleted from GUI)
            foreach (var val in valuesForDeletion)
            {
                // Removal runs after the additions and touches only rows whose value is not in the
                // DTO.
                AttributeValues.Remove(val);
            }
        }
        // Add or update MultiSelect string attribute
        else if (attributeDefeinition.DataType == AttributeDataType.String)
        {

            //Deleting AttributeValues which are in DB, but are not present in Dto (after user change)
            var valuesForDeletion = AttributeValues
                .Where(
                    c => c.AttributeId == attVal.AttributeId && !(attVal.StringValueList.Any(y => y == c.StringValue))
                ).ToList();

            // The same reconciliation as for dictionary values, keyed on the string, so stored
            // {"a","b"} with DTO {"b","c"} keeps "b", adds "c" and removes "a".
            foreach (var val in attVal.StringValueList)
            {
                var valueForCreation = AttributeValues.FirstOrDefault
                    (
                        c => c.AttributeId == attVal.AttributeId && c.StringValue == val
                    );
                valueForCreation ??= new PersonAttributeValue() {  Id = Guid.NewGuid(), DralaDexId = this.DralaDexId };
                
                valueForCreation.AttributeId = attVal.AttributeId;
                valueForCreation.DataType = (AttributeDataType)attVal.DataType;
                valueForCreation.StringValue = val;

                // A string repeated in StringValueList finds the row just added and is not added
                // again.
                if (!AttributeValues.Any(c => c.AttributeId == attVal.AttributeId && c.StringValue == val))
                {
                    AttributeValues.Add(valueForCreation);
                }
            }
            foreach (var val in valuesForDeletion)
            {
                AttributeValues.Remove(val);
            }
        }

    }

    /// <summary>
    /// Rows for select-control attributes that were stored one per choice become one row per
    /// attribute. Two rows for attribute A holding D1 and D2 become a single row with
    /// DictionaryValueIds [D1, D2], and the two originals are removed.
    /// </summary>
    public void MapDictionaryAttributes()
    {
        if (AttributeValues != null)
        {
            // The filter dereferences each row's Attribute, so every row must have its Attribute
            // loaded before this is called.
            var multiSelectDictAtts = AttributeValues
                .Where(x => (x.Attribute.ControlType == AttributeControlType.SingleSelect || x.Attribute.ControlType == AttributeControlType.MultiSelect) && x.DataType == AttributeDataType.DictionaryValue)
                .Select(x => x.AttributeId)
                .Distinct()
                .ToList();
            // This is captured before the grouped rows are added, so only the original per-choice
            // rows are removed afterwards.
            var multiSelectDictAttributesForDeletion = AttributeValues
                .Where(x => (x.Attribute.ControlType == AttributeControlType.SingleSelect || x.Attribute.ControlType == AttributeControlType.MultiSelect) && x.DataType == AttributeDataType.DictionaryValue)
                .ToList();
            foreach (var attId in multiSelectDictAtts)
            {
                // Reads DictionaryValueId.Value on every row of the attribute, so each of those
                // rows must carry a dictionary value id.
                var avNew = new PersonAttributeValue()
                {
                    Id = Guid.NewGuid(),
                    DralaDexId = this.DralaDexId,
                    AttributeId = attId,
                    Attribute = AttributeValues.Where(x=> x.AttributeId == attId).FirstOrDefault()?.Attribute,
                    DictionaryValueIds = AttributeValues.Where(x=> x.AttributeId == attId).Select(x=> x.DictionaryValueId.Value).ToList()
                };
                // The data type comes from the Attribute of the first row with this AttributeId.
                avNew.DataType = avNew.Attribute.DataType;
                AttributeValues.Add(avNew);
            }

            foreach (var av in multiSelectDictAttributesForDeletion) 
            {
                AttributeValues.Remove(av);
            }

            /// build us Attribute values for StringValueList
            var multiSelectStringAtts = AttributeValues
                .Where(x => (x.Attribute.ControlType == AttributeControlType.SingleSelect || x.Attribute.ControlType == AttributeControlType.MultiSelect) && x.DataType == AttributeDataType.String)
                .Select(x => x.AttributeId)
                .Distinct()
                .ToList();
            // This pass runs after the dictionary pass. The grouped rows it added have DataType
            // DictionaryValue, so the String filter leaves them out.
            var multiSelectStringAttributesForDeletion = AttributeValues
                .Where(x => (x.Attribute.ControlType == AttributeControlType.SingleSelect || x.Attribute.ControlType == AttributeControlType.MultiSelect) && x.DataType == AttributeDataType.String)
                .ToList();
            foreach (var attId in multiSelectStringAtts)
            {
                var avNew = new PersonAttributeValue()
                {
                    Id = Guid.NewGuid(),
                    DralaDexId = this.DralaDexId,
                    AttributeId = attId,
                    Attribute = AttributeValues.Where(x => x.AttributeId == attId).FirstOrDefault()?.Attribute,
                    StringValueList = AttributeValues.Where(x => x.AttributeId == attId).Select(x => x.StringValue).ToList()
                };
                avNew.DataType = avNew.Attribute.DataType;
                AttributeValues.Add(avNew);
            }
            foreach (var av in multiSelectStringAttributesForDeletion)
            {
                AttributeValues.Remove(av);
            }
        }
    }

    /// <summary>
    /// MemberwiseClone is shallow, so the clone shares every collection and related object with the
    /// original.
    /// </summary>
    public object Clone()
    {
        return MemberwiseClone();
    }
}
