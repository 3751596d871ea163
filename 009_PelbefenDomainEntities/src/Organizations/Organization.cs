/*
 * Holds an organization unit's identity, registration numbers and address as plain properties,
 * along with its related people, cost centers, contacts, SLA documents and custom attribute
 * values. UpdateAttributeValue is the write path. It routes one attribute change to a built-in
 * property, to the id-list syncs UpdateSLAContracts and UpdateContacts, or into AttributeValues as
 * one row per value. MapDictionaryAttributes works the other way and folds those per-value rows
 * for select attributes into one row per attribute. CheckEmailMask is a standalone static matcher
 * for wildcard email masks.
 */
using System.IO.Enumeration;
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.Core;
using Pelbefen.Domain.Entities.Core.Documents;
using Pelbefen.Shared;
using Pelbefen.Shared.Reports;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition;

namespace Pelbefen.Domain.Entities.Organizations;

/// <summary>
/// Organization Unit <para/>
/// Jednostka organizacyjna
/// </summary>
public class Organization : BaseModel, INameable, IAttributeModel, ICloneable
{
    /// <summary>
    /// AttributeValues starts as an empty list so that UpdateAttributeValue can search and add to
    /// it on a new instance. The other collections stay null until loaded; SLAContracts and
    /// Contacts are also created by their update methods if still null.
    /// </summary>
    public Organization()
    {
        AttributeValues = new List<OrganizationAttributeValue>();
    }

    public string Name { get; set; }
    public string? Description { get; set; }
    public string? Code { get; set; }
    public Guid? LogoFileResourceId { get; set; }
    public string? NIP { get; set; }
    public string? KRS { get; set; }
    public string? REGON { get; set; }
    public string? NationalIdNumber { get; set; }
    public Guid OrganizationTypeId { get; set; }
    public string? AddressCity { get; set; }
    public string? AddressStreet { get; set; }
    public string? AddressZipCode { get; set; }
    public string? AddressPropertyNumber { get; set; }
    public string? AddressApartmentNumber { get; set; }
    public string? AddressCommune { get; set; }
    public string? AddressProvince { get; set; }
    public string? AddressCounty { get; set; }
    public bool Disabled { get; set; }
    public string? MemberEmailMask { get; set; }
    public string? OrganizationContractBillingRate { get; set; }
    public string? ExternalKey { get; set; }

    // Properties    
    public OrganizationType OrganizationType { get; set; }
    public ICollection<OrganizationPerson> OrganizationPerson { get; set; }
    public List<CostCenter> CostCenters { get; set; }
    public List<Contact> Contacts { get; set; }
    public List<Document> SLAContracts { get; set; }
    public List<OrganizationAttributeValue> AttributeValues { get; set; }
    public ICollection<OrganizationRelation>? OrganizationRelationOrganization { get; set; }

    public static bool CheckEmailMask(string maskComponent, string email)
    {
        // Each pattern is trimmed and lower-cased, and so is the email, so the comparison ignores
        // case on both sides even before the ignoreCase flag below.
        var maskexpression = maskComponent.Split(';', StringSplitOptions.RemoveEmptyEntries).Select(x => x.Trim().ToLower()).ToList();
        var emailToCheck = email.ToLower();

        foreach (var m in maskexpression)
        {
            // The file-name matcher treats * as any run of characters and ? as one character, so a
            // dot in the mask matches only a literal dot.
            if (FileSystemName.MatchesSimpleExpression(m.AsSpan(), emailToCheck, true))
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Applies one attribute edit from the DTO. A SystemAttributeCode that matches a case sets that
    /// property and returns. Any other code falls to the default branch, which stores the value in
    /// AttributeValues according to the definition's control type and data type.
    /// </summary>
    public void UpdateAttributeValue(AttributeDefinition attributeDefeinition, AttributeValueForManipulationDto a)
    {
        // Every case is a guard on the same code, so the cases act like an if/else chain checked
        // from top to bottom.
        switch (attributeDefeinition.SystemAttributeCode)
        {
            case var _ when attributeDefeinition.SystemAttributeCode == SystemAttributeCode.OrganizationName:
                Name = a.StringValue!;
                return;
            case var _ when attributeDefeinition.SystemAttributeCode == SystemAttributeCode.OrganizationDescription:
                Description = a.StringValue!;
                return;
            case var _ when attributeDefeinition.SystemAttributeCode == SystemAttributeCode.OrganizationCode:
                Code = a.StringValue!;
                return;
            case var _ when attributeDefeinition.SystemAttributeCode == SystemAttributeCode.OrganizationNIP:
                NIP = a.StringValue!;
                return;
            case var _ when attributeDefeinition.SystemAttributeCode == SystemAttributeCode.OrganizationKRS:
                KRS = a.StringValue!;
                return;
            case var _ when attributeDefeinition.SystemAttributeCode == SystemAttributeCode.OrganizationREGON:
                REGON = a.StringValue!;
                return;
            case var _ when attributeDefeinition.SystemAttributeCode == SystemAttributeCode.OrganizationNationalIdNumber:
                NationalIdNumber = a.StringValue!;
                return;
            case var _ when attributeDefeinition.SystemAttributeCode == SystemAttributeCode.OrganizationAddressCity:
                AddressCity = a.StringValue!;
                return;
            case var _ when attributeDefeinition.SystemAttributeCode == SystemAttributeCode.OrganizationAddressZipCode:
                AddressZipCode = a.StringValue!;
                return;
            case var _ when attributeDefeinition.SystemAttributeCode == SystemAttributeCode.OrganizationAddressStreet:
                AddressStreet = a.StringValue!;
                return;
            case var _ when attributeDefeinition.SystemAttributeCode == SystemAttributeCode.OrganizationSLAContracts:
                // IdValueList is taken as the complete wanted set of documents, so any id left out
                // of it is removed.
                this.UpdateSLAContracts(a.IdValueList!);
                return;
            case var _ when attributeDefeinition.SystemAttributeCode == SystemAttributeCode.OrganizationDisabled:
                // A missing BitValue is stored as false rather than left unchanged.
                this.Disabled = a.BitValue.HasValue ? a.BitValue.Value : false;
                return;
            case var _ when attributeDefeinition.SystemAttributeCode == SystemAttributeCode.OrganizationContacts:
                this.UpdateContacts(a.IdValueList!);
                return;
            case var _ when attributeDefeinition.SystemAttributeCode == SystemAttributeCode.OrganizationExternalKey:
                ExternalKey = a.StringValue!;
                return;
            case var _ when attributeDefeinition.SystemAttributeCode == SystemAttributeCode.OrganizationAddressPropertyNumber:
                AddressPropertyNumber = a.StringValue!;
                return;
            case var _ when attributeDefeinition.SystemAttributeCode == SystemAttributeCode.OrganizationAddressApartmentNumber:
                AddressApartmentNumber = a.StringValue!;
                return;
            case var _ when attributeDefeinition.SystemAttributeCode == SystemAttributeCode.OrganizationAddressCommune:
                AddressCommune = a.StringValue!;
                return;
            case var _ when attributeDefeinition.SystemAttributeCode == SystemAttributeCode.OrganizationAddressProvince:
                AddressProvince = a.StringValue!;
                return;
            case var _ when attributeDefeinition.SystemAttributeCode == SystemAttributeCode.OrganizationAddressCounty:
                AddressCounty = a.StringValue!;
                return;
            default:
                // Non-select controls keep their value in a single row per attribute. The code
                // reuses the first row with the same AttributeId or creates one carrying this
                // organization's DralaDexId. It then overwrites every typed value field from the
                // DTO, including fields the DTO leaves null.
                if (attributeDefeinition.ControlType != AttributeControlType.SingleSelect && attributeDefeinition.ControlType != AttributeControlType.MultiSelect)
                {
                    var origAttributeValue = this.AttributeValues.FirstOrDefault(c => c.AttributeId == a.AttributeId);
                    if (origAttributeValue == null)
                    {
                        origAttributeValue = new OrganizationAttributeValue { Id = Guid.NewGuid(), DralaDexId = this.DralaDexId };
                    }

                    var val = origAttributeValue;
                    val.BitValue = a.BitValue;
                    val.AttributeId = a.AttributeId;
                    val.DataType = (AttributeDataType)a.DataType;

                    val.BitValue = a.BitValue;
                    val.DateTimeValue = a.DateTimeValue;
                    val.DictionaryValueId = a.DictionaryValueId;
                    val.NumericValue = a.NumericValue;
                    val.StringValue = a.StringValue;
                    val.DecimalValue = a.DecimalValue;
                    // A reused row is already in the list, so only a newly created row gets
                    // appended.
                    if (!this.AttributeValues.Any(c => c.AttributeId == a.AttributeId))
                    {
                        this.AttributeValues.Add(val);
                    }
                }
                else if (attributeDefeinition.DataType == AttributeDataType.DictionaryValue)
                {
                    // Select controls with DictionaryValue data keep one row per selected
                    // dictionary value, and DictionaryValueIds must not be null. Example: stored
                    // rows {d1,d2} with incoming {d2,d3} keep d2, add d3 and remove d1. A select
                    // control whose data type is neither DictionaryValue nor String is left
                    // unchanged.
                    var outdatedValues = this.AttributeValues.Where(c => c.AttributeId == a.AttributeId && !a.DictionaryValueIds.Any(y => y == c.DictionaryValueId)).ToList();

                    foreach (var did in a.DictionaryValueIds)
                    {
                        var origAttributeValue = this.AttributeValues.FirstOrDefault(c => c.AttributeId == a.AttributeId && c.DictionaryValueId == did);
                        if (origAttributeValue == null)
                        {
                            origAttributeValue = new OrganizationAttributeValue { Id = Guid.NewGuid(), DralaDexId = this.DralaDexId };
                        }

                        var val = origAttributeValue;
                        val.AttributeId = a.AttributeId;
                        val.DataType = (AttributeDataType)a.DataType;
                        val.DictionaryValueId = did;
                        // Because each new row is appended before the next id is checked, a
                        // repeated id in the input produces only one row.
                        if (!this.AttributeValues.Any(c => c.AttributeId == a.AttributeId && c.DictionaryValueId == did))
                        {
                            this.AttributeValues.Add(val);
                        }
                    }

                    foreach (var o in outdatedValues)
                    {
                        this.AttributeValues.Remove(o);
                    }
                }
                else if (attributeDefeinition.DataType == AttributeDataType.String)
                {
                    // This is the same sync keyed on StringValue. Each string in StringValueList
                    // gets one row, and rows whose string is missing from the list are removed. A
                    // repeated string gives one row, because the Any check finds the row added for
                    // its first copy.
                    var outdatedValues = this.AttributeValues.Where(c => c.AttributeId == a.AttributeId && !a.StringValueList.Any(y => y == c.StringValue)).ToList();

                    foreach (var val in a.StringValueList)
                    {
                        var origAttributeValue = this.AttributeValues.FirstOrDefault(c => c.AttributeId == a.AttributeId && c.StringValue == val);
                        if (origAttributeValue == null)
                        {
                            origAttributeValue = new OrganizationAttributeValue { Id = Guid.NewGuid(), DralaDexId = this.DralaDexId };
                        }

                        origAttributeValue.AttributeId = a.AttributeId;
                        origAttributeValue.DataType = (AttributeDataType)a.DataType;
                        origAttributeValue.StringValue = val;
                        if (!this.AttributeValues.Any(c => c.AttributeId == a.AttributeId && c.StringValue == val))
                        {
                            this.AttributeValues.Add(origAttributeValue);
                        }
                    }

                    foreach (var o in outdatedValues)
                    {
                        this.AttributeValues.Remove(o);
                    }
                }

                break;
        }
    }

    /// <summary>
    /// Makes SLAContracts match the given ids. Missing ids are added and documents whose Id is not
    /// in the list are removed. Example: current {A,B} with ids {B,C} gives {B,C}. toBeRemoved is
    /// materialized before the loops so the list is not modified while it is being enumerated.
    /// </summary>
    public void UpdateSLAContracts(IEnumerable<Guid> slaContractIds)
    {
        if (this.SLAContracts == null)
        {
            this.SLAContracts = new List<Document>();
        }

        var toBeAdded = slaContractIds.Where(i => !this.SLAContracts.Any(d => d.Id == i)).ToList();
        var toBeRemoved = this.SLAContracts.Where(d => !slaContractIds.Any(i => d.Id == i)).ToList();

        foreach (var ri in toBeAdded)
        {
            // The new Document carries only its Id, and no other field is filled here.
            this.SLAContracts.Add(new Document { Id = ri });
        }

        foreach (var rr in toBeRemoved)
        {
            this.SLAContracts.Remove(rr);
        }
    }

    /// <summary>
    /// Runs the same add/remove sync as UpdateSLAContracts, this time on Contacts. toBeAdded is not
    /// materialized, so each id is checked against Contacts as the list grows and a repeated id is
    /// added once. toBeRemoved is computed before anything is added, so the new stubs are never
    /// removed.
    /// </summary>
    public void UpdateContacts(IEnumerable<Guid> contactIds)
    {
        if (this.Contacts == null)
        {
            this.Contacts = new List<Contact>();
        }

        var toBeAdded = contactIds.Where(i => !this.Contacts.Any(c => c.Id == i));
        var toBeRemoved = this.Contacts.Where(c => !contactIds.Any(i => c.Id == i)).ToList();


        foreach (var ri in toBeAdded)
        {
            this.Contacts.Add(new Contact { Id = ri });
        }

        foreach (var rr in toBeRemoved)
        {
            this.Contacts.Remove(rr);
        }
    }

    /// <summary>
    /// Reverses the per-value layout that UpdateAttributeValue writes for select attributes. All
    /// rows of one select attribute are replaced with a single new row that lists their dictionary
    /// ids or strings. Every row's Attribute must be loaded, because the filters dereference it.
    /// </summary>
    public void MapDictionaryAttributes()
    {
        if (this.AttributeValues != null)
        {
            var sel = this.AttributeValues.Where(x => (x.Attribute.ControlType == AttributeControlType.MultiSelect || x.Attribute.ControlType == AttributeControlType.SingleSelect) && x.DataType == AttributeDataType.DictionaryValue).Select(x => x.AttributeId).Distinct().ToList();

            // sel holds the distinct attribute ids and multiselectVals holds the source rows. Both
            // are materialized before any Add, so the combined rows added in the loop are not
            // among those removed afterwards.
            var multiselectVals = this.AttributeValues.Where(x => (x.Attribute.ControlType == AttributeControlType.MultiSelect || x.Attribute.ControlType == AttributeControlType.SingleSelect) && x.DataType == AttributeDataType.DictionaryValue).ToList();
            foreach (var attId in sel)
            {
                // The combined row takes the Attribute of the first matching row and collects the
                // DictionaryValueId of every row with that AttributeId. Example: rows d1 and d2
                // for attribute A become one row with DictionaryValueIds [d1, d2]. A matching row
                // with a null DictionaryValueId throws.
                var val = new OrganizationAttributeValue
                {
                    Id = Guid.NewGuid(),
                    DralaDexId = this.DralaDexId,
                    AttributeId = attId,
                    Attribute = this.AttributeValues.Where(x => x.AttributeId == attId).FirstOrDefault()?.Attribute,
                    DictionaryValueIds = this.AttributeValues.Where(x => x.AttributeId == attId).Select(x => x.DictionaryValueId.Value).ToList()
                };
                val.DataType = val.Attribute.DataType;
                this.AttributeValues.Add(val);
            }
            foreach (var m in multiselectVals)
            {
                this.AttributeValues.Remove(m);
            }

            // The same fold is applied to String-typed select attributes, which gathers
            // StringValue into StringValueList. It runs after the dictionary pass has already
            // swapped out the dictionary rows.
            var selS = this.AttributeValues.Where(x => (x.Attribute.ControlType == AttributeControlType.MultiSelect || x.Attribute.ControlType == AttributeControlType.SingleSelect) && x.DataType == AttributeDataType.String).Select(x => x.AttributeId).Distinct().ToList();

            var multiselectValsS = this.AttributeValues.Where(x => (x.Attribute.ControlType == AttributeControlType.MultiSelect || x.Attribute.ControlType == AttributeControlType.SingleSelect) && x.DataType == AttributeDataType.String).ToList();
            foreach (var attId in selS)
            {
                var val = new OrganizationAttributeValue
                {
                    Id = Guid.NewGuid(),
                    DralaDexId = this.DralaDexId,
                    AttributeId = attId,
                    Attribute = this.AttributeValues.Where(x => x.AttributeId == attId).FirstOrDefault()?.Attribute,
                    StringValueList = this.AttributeValues.Where(x => x.AttributeId == attId).Select(x => x.StringValue!).ToList()
                };
                val.DataType = val.Attribute.DataType;
                this.AttributeValues.Add(val);
            }

            foreach (var m in multiselectValsS)
            {
                this.AttributeValues.Remove(m);
            }
        }
    }

    /// <summary>
    /// The language code is ignored, so Name is returned for every language.
    /// </summary>
    public string GetName(LanguageCode languageCode)
    {
        return this.Name;
    }

    /// <summary>
    /// MemberwiseClone is shallow, so the copy shares AttributeValues, Contacts and the other
    /// collections with the original, and changes to them show in both.
    /// </summary>
    public object Clone()
    {
        return this.MemberwiseClone();
    }
}
