/*
 * A location node in a tree of locations with address, management and configuration links, and a
 * list of custom attribute rows. UpdateAttributeValue applies one attribute edit. A recognised
 * system attribute code writes straight to its matching property. Any other attribute is upserted
 * into AttributeValues: non-select controls keep one row per AttributeId, while select controls
 * keep one row per chosen dictionary id or string and drop rows no longer chosen. Clone returns a
 * shallow copy.
 */
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.Configurations;
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Domain.Entities.UserGroups;
using Pelbefen.Domain.Entities.Users;
using Pelbefen.Shared;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition;

namespace Pelbefen.Domain.Entities.Organizations
{
    public class LocationStructure : TreeStructure<LocationStructure>, ICloneable, IAttributeModel
    {
        /// <summary>
        /// A new node gets a fresh Id and an empty AttributeValues list, so the null-forgiving
        /// AttributeValues! accesses in UpdateAttributeValue work on instances built here.
        /// </summary>
        public LocationStructure()
        {
            Id = Guid.NewGuid();
            AttributeValues = new List<LocationStructureAttributeValue>();
        }

        public string? Name { get; set; }
        public string? FullPathName { get; set; }
        public string? Description { get; set; }
        public string? AddressCity { get; set; }
        public string? AddressStreet { get; set; }
        public string? AddressZipCode { get; set; }
        public string? PhoneNumbers { get; set; }
        public string? TerritorialCode { get; set; }
        public Guid? LocationStructureTypeId { get; set; }
        public string? LocationStructureTypeName { get; set; }
        public string? IdentificationNumber { get; set; }

        public Organization? Organization { get; set; }
        public Person? ManagedBy { get; set; }
        public UserGroup? ManagedByUserGroup { get; set; }
        public Guid OrganizationId { get; set; }
        public Guid? ManagedById { get; set; }
        public Guid? ManagedByUserGroupId { get; set; }
        public Guid? AgentConfigurationGroupId { get; set; }
        public ConfigurationGroup? AgentConfigurationGroup { get; set; }
        public ICollection<ConfigurationOverride>? ConfigurationOverrides { get; set; }
        public List<LocationStructureAttributeValue>? AttributeValues { get; set; }

        /// <summary>
        /// The system-code checks run before the control-type checks, so a system attribute never
        /// reaches AttributeValues, even if it is a select control. A select control whose DataType
        /// is neither DictionaryValue nor String changes nothing.
        /// </summary>
        public void UpdateAttributeValue(AttributeDefinition attributeDefeinition, AttributeValueForManipulationDto a)
        {
            if (Guid.Equals(attributeDefeinition.SystemAttributeCode, SystemAttributeCode.LocationStructureName))
            {
                Name = a.StringValue;
            }
            else if (Guid.Equals(attributeDefeinition.SystemAttributeCode, SystemAttributeCode.LocationStructureDescription))
            {
                Description = a.StringValue;
            }
            else if (Guid.Equals(attributeDefeinition.SystemAttributeCode, SystemAttributeCode.LocationStructureManagedBy))
            {
                // Only the foreign key is set; the ManagedBy navigation object is left untouched.
                ManagedById = a.IdValue;
            }
            else if (Guid.Equals(attributeDefeinition.SystemAttributeCode, SystemAttributeCode.LocationStructureManagedByUserGroup))
            {
                ManagedByUserGroupId = a.IdValue;
            }
            else if (Guid.Equals(attributeDefeinition.SystemAttributeCode, SystemAttributeCode.LocationStructureAddressCity))
            {
                AddressCity = a.StringValue;
            }
            else if (Guid.Equals(attributeDefeinition.SystemAttributeCode, SystemAttributeCode.LocationStructureAddressStreet))
            {
                AddressStreet = a.StringValue;
            }
            else if (Guid.Equals(attributeDefeinition.SystemAttributeCode, SystemAttributeCode.LocationStructureAddressZipCode))
            {
                AddressZipCode = a.StringValue;
            }
            else if (Guid.Equals(attributeDefeinition.SystemAttributeCode, SystemAttributeCode.LocationStructureAddressPhoneNumbers))
            {
                PhoneNumbers = a.StringValue;
            }
            else if (Guid.Equals(attributeDefeinition.SystemAttributeCode, SystemAttributeCode.LocationStructureTerritorialCode))
            {
                TerritorialCode = a.StringValue;
            }
            else if (Guid.Equals(attributeDefeinition.SystemAttributeCode, SystemAttributeCode.LocationStructureType))
            {
                // Only the id changes; LocationStructureTypeName keeps its current value.
                LocationStructureTypeId = a.IdValue;
            }
            else if (Guid.Equals(attributeDefeinition.SystemAttributeCode, SystemAttributeCode.LocationStructureIdentificationNumber))
            {
                IdentificationNumber = a.StringValue;
            }
            else if (attributeDefeinition.ControlType != AttributeControlType.SingleSelect && attributeDefeinition.ControlType != AttributeControlType.MultiSelect)
            {
                // Single-valued custom attributes are matched by AttributeId alone, so at most one
                // row per attribute is created here.
                var existingAttribute = AttributeValues!.FirstOrDefault(c => c.AttributeId == a.AttributeId);
                if (existingAttribute == null)
                {
                    // New rows take the owner's DralaDexId so they fall under the same scope
                    // as this location.
                    existingAttribute = new LocationStructureAttributeValue
                    {
                        Id = Guid.NewGuid(),
                        DralaDexId = this.DralaDexId
                    };
                }
                // Every value column is overwritten from the DTO, so a column the DTO leaves empty
                // clears any earlier value on an existing row.
                existingAttribute.BitValue = a.BitValue;
                existingAttribute.AttributeId = a.AttributeId;
                existingAttribute.DataType = (AttributeDataType)a.DataType;
                existingAttribute.BitValue = a.BitValue;
                existingAttribute.DateTimeValue = a.DateTimeValue;
                existingAttribute.DictionaryValueId = a.DictionaryValueId;
                existingAttribute.NumericValue = a.NumericValue;
                existingAttribute.StringValue = a.StringValue;
                existingAttribute.DecimalValue = a.DecimalValue;
                // This is true only when the row was just created; an existing row is already in
                // the list and was updated in place.
                if (!AttributeValues!.Any(c => c.AttributeId == a.AttributeId))
                {
                    AttributeValues!.Add(existingAttribute);
                }
            }
            else if (attributeDefeinition.DataType == AttributeDataType.DictionaryValue)
            {
                // The rows to remove are collected before the loop, so rows added by the loop are
                // never removed. For example, stored ids {A, B} and incoming {B, C} remove A, keep
                // B and add C. An empty DictionaryValueIds removes every row of this attribute.
                var toRemove = AttributeValues!.Where(c => c.AttributeId == a.AttributeId && !a.DictionaryValueIds.Any(y => y == c.DictionaryValueId)).ToList();
                // A duplicate id in the input finds the row added on its first pass, so it adds no
                // second row.
                foreach (var id in a.DictionaryValueIds)
                {
                    var existingAttribute = AttributeValues!.FirstOrDefault(c => c.AttributeId == a.AttributeId && c.DictionaryValueId == id);
                    if (existingAttribute == null)
                    {
                        existingAttribute = new LocationStructureAttributeValue
                        {
                            Id = Guid.NewGuid(),
                            DralaDexId = this.DralaDexId
                        };
                    }
                    existingAttribute.AttributeId = a.AttributeId;
                    existingAttribute.DataType = (AttributeDataType)a.DataType;
                    existingAttribute.DictionaryValueId = id;
                    if (!AttributeValues!.Any(c => c.AttributeId == a.AttributeId && c.DictionaryValueId == id))
                    {
                        AttributeValues!.Add(existingAttribute);
                    }
                }
                foreach (var s in toRemove)
                {
                    AttributeValues.Remove(s);
                }
            }
            else if (attributeDefeinition.DataType == AttributeDataType.String)
            {
                // Same upsert-and-prune as the dictionary branch, but keyed on StringValue with
                // ordinal == comparison. So "abc" and "ABC" are different values: stored {"abc"}
                // with incoming {"ABC"} removes "abc" and adds "ABC".
                var toRemove = AttributeValues!.Where(c => c.AttributeId == a.AttributeId && !a.StringValueList.Any(y => y == c.StringValue)).ToList();
                foreach (var val in a.StringValueList)
                {
                    var existingAttribute = AttributeValues!.FirstOrDefault(c => c.AttributeId == a.AttributeId && c.StringValue == val);
                    if (existingAttribute == null)
                    {
                        existingAttribute = new LocationStructureAttributeValue
                        {
                            Id = Guid.NewGuid(),
                            DralaDexId = this.DralaDexId
                        };
                    }
                    existingAttribute.AttributeId = a.AttributeId;
                    existingAttribute.DataType = (AttributeDataType)a.DataType;
                    existingAttribute.StringValue = val;
                    if (!AttributeValues!.Any(c => c.AttributeId == a.AttributeId && c.StringValue == val))
                    {
                        AttributeValues!.Add(existingAttribute);
                    }
                }
                foreach (var s in toRemove)
                {
                    AttributeValues.Remove(s);
                }
            }
        }

        public object Clone()
        {
            // Shallow copy: the clone keeps the same Id and shares the AttributeValues list,
            // ConfigurationOverrides and navigation objects with the original, so changing those
            // collections affects both.
            return this.MemberwiseClone();
        }
    }

    /// <summary>
    /// Row type for the custom attribute values of a LocationStructure; all its members come from
    /// AttributeValue&lt;LocationStructure&gt;.
    /// </summary>
    public class LocationStructureAttributeValue : AttributeValue<LocationStructure>
    {
    }
}
