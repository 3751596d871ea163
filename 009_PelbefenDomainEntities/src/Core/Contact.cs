/*
 * Contact entity that holds a contact's own fields plus a list of custom attribute values.
 * UpdateAttributeValue applies one incoming attribute edit. A definition with a recognised system
 * code writes straight to the matching property. A scalar custom attribute updates or creates one
 * row. A select or radio attribute is synced row by row against the incoming list of options.
 * MapDictionaryAttributes goes the other way, folding the per-option rows of each select or radio
 * attribute into a single row that carries the whole list. It needs the Attribute navigation
 * loaded on every value.
 */
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Shared;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition;

namespace Pelbefen.Domain.Entities.Core;

public class Contact : BaseModel, IAttributeModel
{
    public Contact()
    {
        // Starting AttributeValues empty lets UpdateAttributeValue look up and add rows without a
        // null check; ContactRelation is left unset here.
        Id = Guid.NewGuid();
        AttributeValues = new List<ContactAttributeValue>();
    }

    public string Name { get; set; }
    public string EmailAddress { get; set; }

    public string ProxyEmailAddresses { get; set; }
    
    public string MobilePhone { get; set; }

    public string StationaryPhone { get; set; }

    public string AddressCity { get; set; }

    public string AddressStreet { get; set; }

    public string AddressZipCode { get; set; }

    public string AddressProvince { get; set; }

    public string AddressCountry { get; set; }

    public string Description { get; set; }

    public string DirectoryServiceObjectId { get; set; }
    public Guid? DomainControllerId { get; set; }
    public Guid? DirectoryServiceSynchronizationConfigurationId { get; set; }

    public bool Disabled { get; set; }

    public string ExternalKey { get; set; }

    public List<ContactAttributeValue> AttributeValues { get; set; }

    public List<ContactRelation> ContactRelation { get; set; }

    public DateTime? RemovedDate { get; set; }
    public Guid? RemovedById { get; set; }

    public string FaxNumber { get; set; }

    public string WWWAddress { get; set; }

    /// <summary>
    /// Branch order matters: system codes are checked first, then the control type, and only then
    /// the data type. A select or radio attribute whose data type is neither DictionaryValue nor
    /// String matches no branch and changes nothing.
    /// </summary>
    public void UpdateAttributeValue(AttributeDefinition attributeDefeinition, AttributeValueForManipulationDto a)
    {
        // A definition without a system code yields the enum's default value, which falls through
        // to the custom-attribute branches unless that default equals one of the Contact codes
        // below.
        var systemAttributeCode = attributeDefeinition.SystemAttributeCode.GetValueOrDefault();

        // Each system code copies a.StringValue into its property; these branches never touch
        // AttributeValues.
        if (systemAttributeCode == SystemAttributeCode.ContactName)
            Name = a.StringValue;
        else if (systemAttributeCode == SystemAttributeCode.ContactEmailAddress)
            EmailAddress = a.StringValue;
        else if (systemAttributeCode == SystemAttributeCode.ContactMobilePhone)
            MobilePhone = a.StringValue;
        else if (systemAttributeCode == SystemAttributeCode.ContactStationaryPhone)
            StationaryPhone = a.StringValue;
        else if (systemAttributeCode == SystemAttributeCode.ContactAddressCity)
            AddressCity = a.StringValue;
        else if (systemAttributeCode == SystemAttributeCode.ContactAddressStreet)
            AddressStreet = a.StringValue;
        else if (systemAttributeCode == SystemAttributeCode.ContactAddressZipCode)
            AddressZipCode = a.StringValue;
        else if (systemAttributeCode == SystemAttributeCode.ContactAddressProvince)
            AddressProvince = a.StringValue;
        else if (systemAttributeCode == SystemAttributeCode.ContactAddressCountry)
            AddressCountry = a.StringValue;
        else if (systemAttributeCode == SystemAttributeCode.ContactDescription)
            Description = a.StringValue;
        else if (systemAttributeCode == SystemAttributeCode.ContactFaxNumber)
            FaxNumber = a.StringValue;
        else if (systemAttributeCode == SystemAttributeCode.ContactWWWAddress)
            WWWAddress = a.StringValue;
        else if (systemAttributeCode == SystemAttributeCode.ContactExternalKey)
            ExternalKey = a.StringValue;
        else if (attributeDefeinition.ControlType != AttributeControlType.SingleSelect && attributeDefeinition.ControlType != AttributeControlType.MultiSelect && attributeDefeinition.ControlType != AttributeControlType.RadioButtonGroup)
        {
            // Scalar custom attribute: one row per AttributeId, reused if present, otherwise
            // created with this contact's DralaDexId.
            var v2 = AttributeValues.FirstOrDefault(c => c.AttributeId == a.AttributeId) ?? new ContactAttributeValue()
            {
                Id = Guid.NewGuid(),
                DralaDexId = DralaDexId
            };
            // Every typed field is overwritten from the DTO, so values the DTO leaves null also
            // clear the stored ones.
            v2.BitValue = a.BitValue;
            v2.AttributeId = a.AttributeId;
            v2.DataType = (AttributeDataType)a.DataType;
            v2.BitValue = a.BitValue;
            v2.DateTimeValue = a.DateTimeValue;
            v2.DictionaryValueId = a.DictionaryValueId;
            v2.NumericValue = a.NumericValue;
            v2.StringValue = a.StringValue;
            v2.DecimalValue = a.DecimalValue;

            // Only a newly created row is added; an existing row was already updated in place.
            if (AttributeValues.Any(c => c.AttributeId == a.AttributeId) == false)
                AttributeValues.Add(v2);
        }
        // For radio button groups we can have multiple occurrences with the same AttributeID, therefore
        // we cannot locate the correct value to update by Attribute ID only. We need to use DictionaryValueID as well.
        else if (attributeDefeinition.DataType == AttributeDataType.DictionaryValue)
        {
            // The rows to delete are picked before any are added: rows of this attribute whose
            // option is absent from the incoming ids. ToList fixes the set before the list
            // changes. For example, stored {A,B} and incoming {B,C} give {A}, so the result is
            // {B,C}. An empty incoming list removes every row of the attribute.
            var currentValues = AttributeValues.Where(c => c.AttributeId == a.AttributeId && !a.DictionaryValueIds.Any(y => y == c.DictionaryValueId))
                .ToList();

            foreach (var id in a.DictionaryValueIds)
            {
                // Rows are matched on both attribute and option, since one attribute has a row per
                // chosen option.
                var d = AttributeValues.FirstOrDefault(c => c.AttributeId == a.AttributeId && c.DictionaryValueId == id) ??
                        new ContactAttributeValue()
                        {
                            Id = Guid.NewGuid(),
                            DralaDexId = DralaDexId
                        };
                d.AttributeId = a.AttributeId;
                d.DataType = (AttributeDataType)a.DataType;
                d.DictionaryValueId = id;

                // Adding only unmatched pairs keeps one row per option, even if the same id
                // appears twice in the input.
                if (!AttributeValues.Any(c => c.AttributeId == a.AttributeId && c.DictionaryValueId == id))
                    AttributeValues.Add(d);
            }

            // Removal runs after the loop so rows kept from the old set are reused, not recreated.
            foreach (var attValue in currentValues)
                AttributeValues.Remove(attValue);
        }
        else if (attributeDefeinition.DataType == AttributeDataType.String)
        {
            // Same sync as the dictionary branch, keyed on StringValue: stored {"x","y"} with
            // incoming {"y","z"} ends as {"y","z"}.
            var currentValues = AttributeValues.Where(c => c.AttributeId == a.AttributeId && !a.StringValueList.Any(y => y == c.StringValue))
                .ToList();

            foreach (var val in a.StringValueList)
            {
                var d = AttributeValues.FirstOrDefault(c => c.AttributeId == a.AttributeId && c.StringValue == val) ?? new ContactAttributeValue()
                {
                    Id = Guid.NewGuid(),
                    DralaDexId = DralaDexId
                };
                d.AttributeId = a.AttributeId;
                d.DataType = (AttributeDataType)a.DataType;
                d.StringValue = val;

                if (!AttributeValues.Any(c => c.AttributeId == a.AttributeId && c.StringValue == val))
                    AttributeValues.Add(d);
            }

            foreach (var attValue in currentValues)
                AttributeValues.Remove(attValue);
        }
    }

    /// <summary>
    /// Does nothing when AttributeValues is null. Otherwise every row's Attribute must be non-null,
    /// because each filter reads its ControlType. For example, rows (X,1), (X,2) for a dictionary
    /// multi-select X become one X row with DictionaryValueIds [1,2].
    /// </summary>
    public void MapDictionaryAttributes()
    {
        if (AttributeValues != null)
        {
            // Distinct attribute ids decide how many aggregated rows are built: one per select or
            // radio dictionary attribute.
            var dictionaryAttValues = AttributeValues.Where(x => (x.Attribute.ControlType == AttributeControlType.SingleSelect || x.Attribute.ControlType == AttributeControlType.MultiSelect || x.Attribute.ControlType == AttributeControlType.RadioButtonGroup) && x.DataType == AttributeDataType.DictionaryValue).Select(x => x.AttributeId)
                .Distinct()
                .ToList();
            // The original per-option rows are captured before the aggregated rows are added, so
            // the later removal deletes only the originals.
            var dicts = AttributeValues.Where(x => (x.Attribute.ControlType == AttributeControlType.SingleSelect || x.Attribute.ControlType == AttributeControlType.MultiSelect || x.Attribute.ControlType == AttributeControlType.RadioButtonGroup) && x.DataType == AttributeDataType.DictionaryValue)
                .ToList();

            foreach (var attId in dictionaryAttValues)
            {
                // Attribute is borrowed from the first matching row. DictionaryValueIds gathers
                // DictionaryValueId.Value from every row with this AttributeId, which throws if
                // any of them is null.
                var attV = new ContactAttributeValue()
                {
                    Id = Guid.NewGuid(),
                    DralaDexId = DralaDexId,
                    AttributeId = attId,
                    Attribute = AttributeValues.Where(x => x.AttributeId == attId)
                        .FirstOrDefault()?.Attribute,
                    DictionaryValueIds = AttributeValues.Where(x => x.AttributeId == attId)
                        .Select(x => x.DictionaryValueId.Value)
                        .ToList(),
                };
                // The aggregated row takes its data type from the definition, not from the rows it
                // replaces.
                attV.DataType = attV.Attribute.DataType;
                AttributeValues.Add(attV);
            }

            foreach (var v in dicts)
            {
                AttributeValues.Remove(v);
            }

            // The string pass runs after the dictionary rows are already folded. It selects only
            // rows whose own DataType is String, producing one row per attribute with
            // StringValueList.
            var stringListAttValues = AttributeValues.Where(x => (x.Attribute.ControlType == AttributeControlType.SingleSelect || x.Attribute.ControlType == AttributeControlType.MultiSelect || x.Attribute.ControlType == AttributeControlType.RadioButtonGroup) && x.DataType == AttributeDataType.String).Select(x => x.AttributeId)
                .Distinct()
                .ToList();
            var strys = AttributeValues.Where(x => (x.Attribute.ControlType == AttributeControlType.SingleSelect || x.Attribute.ControlType == AttributeControlType.MultiSelect || x.Attribute.ControlType == AttributeControlType.RadioButtonGroup) && x.DataType == AttributeDataType.String)
                .ToList();

            foreach (var attId in stringListAttValues)
            {
                // StringValueList collects the StringValue of every row with this AttributeId, in
                // list order.
                var attV = new ContactAttributeValue()
                {
                    Id = Guid.NewGuid(),
                    DralaDexId = DralaDexId,
                    AttributeId = attId,
                    Attribute = AttributeValues.Where(x => x.AttributeId == attId)
                        .FirstOrDefault()?.Attribute,
                    StringValueList = AttributeValues.Where(x => x.AttributeId == attId)
                        .Select(x => x.StringValue)
                        .ToList(),
                };
                attV.DataType = attV.Attribute.DataType;
                AttributeValues.Add(attV);
            }

            foreach (var v in strys)
            {
                AttributeValues.Remove(v);
            }
        }
    }
}
