/*
 * Models a configuration item: its own columns, links to related records, and a list of attribute
 * value rows. UpdateAttributeValue applies one edited attribute. System attribute codes write
 * straight to columns, other plain attributes upsert a single row, and select attributes of
 * dictionary or string type sync several rows to the submitted list. MapDictionaryAttributes
 * reshapes loaded rows the other way, folding the per-value rows of each select attribute into one
 * row that carries the full list. Both methods change AttributeValues in place, and
 * MapDictionaryAttributes needs each row's Attribute navigation loaded.
 */
using Newtonsoft.Json;
using Pelbefen.Domain.Entities.AssetManagement.AssetCITypes;
using Pelbefen.Domain.Entities.AssetManagement.Assets;
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.Core.Documents;
using Pelbefen.Domain.Entities.DataSources;
using Pelbefen.Domain.Entities.Organizations;
using Pelbefen.Domain.Entities.UserGroups;
using Pelbefen.Domain.Entities.Users;
using Pelbefen.DataAccess.Entities.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using Pelbefen.Shared;
using Pelbefen.Web.DTO.CMDB.ConfigurationItemHistory;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition;

namespace Pelbefen.Domain.Entities.CMDB.ConfigurationItems
{
    public class ConfigurationItem : BaseModel, IAttributeModel
    {
        /// <summary>
        /// Gives each new instance a fresh Id and an empty AttributeValues list, so
        /// UpdateAttributeValue can add rows to it without a null check.
        /// </summary>
        public ConfigurationItem()
        {
            Id = Guid.NewGuid();
            AttributeValues = new List<ConfigurationItemAttributeValue>();
        }
        // DB Columns
        public string Name { get; set; }
        public string? Description { get; set; }
        /// <summary>
        /// Computed value for displaying Description in a more user-friendly way.
        /// </summary>
        public string? DisplayValue { get; set; }
        public Guid CITypeId { get; set; }
        /// <summary>
        /// UpdateAttributeValue writes AssetId, PersonId, DocumentId, OrganizationId and
        /// UserGroupId from IdValue under their CI system codes; the license, managed-by and domain
        /// controller keys are not touched there.
        /// </summary>
        public Guid? AssetId { get; set; }
        public Guid? PersonId { get; set; }
        public Guid? LicenseId { get; set; }
        public Guid? LicenseInventoryId { get; set; }
        public Guid? DocumentId { get; set; }
        public Guid? OrganizationId { get; set; }
        public Guid? UserGroupId { get; set; }
        public Guid? OrganizationalStructureId { get; set; }
        public Guid? ManagedByPersonId { get; set; }
        public Guid? ManagedByUserGroupId { get; set; }
        public Guid? DomainControllerId { get; set; }

        public string? DirectoryServiceDn { get; set; }
        public string? DirectoryServiceObjectId { get; set; }
        public string? ObjectId { get; set; }
        // DB Navigation
        public AssetManagement.AssetCITypes.AssetCIType CIType { get; set; }
        public Asset? Asset { get; set; }
        public Person? Person { get; set; }
        public Document? Document { get; set; }
        public Organization? Organization { get; set; }
        public UserGroup? UserGroup { get; set; }
        public DomainController? DomainController { get; set; }

        public Guid? LocationStructureId { get; set; }
        public LocationStructure? LocationStructure { get; set; }
        public OrganizationalStructure? OrganizationalStructure { get; set; }

        public Guid? VInfrastructureElementId { get; set; }

        /// <summary>
        /// Set under the CIDisabled code from BitValue.
        /// </summary>
        public bool Disabled { get; set; }
        public DateTime? RemovedDate { get; set; }
        public Guid? RemovedById { get; set; }

        public DateTime? DeploymentDate { get; set; }
        /// <summary>
        /// Rows come in two shapes. In one, there is a row per stored value, so a multi-value
        /// select attribute has several rows with the same AttributeId. In the other, after
        /// MapDictionaryAttributes, there is one row per select attribute holding
        /// DictionaryValueIds or StringValueList.
        /// </summary>
        public List<ConfigurationItemAttributeValue> AttributeValues { get; set; }

        public void UpdateAttributeValue(AttributeDefinition attributeDefeinition, Web.DTO.CMDB.AttributeDefinition.AttributeValueForManipulationDto a)
        {
            // The checks below run in order and the first matching code wins; a definition without
            // a code is compared using the enum's default value.
            var systemAttributeCode = attributeDefeinition.SystemAttributeCode.GetValueOrDefault();

            if (systemAttributeCode == SystemAttributeCode.CIName)
            {
                Name = a.StringValue;
            }
            else if (systemAttributeCode == SystemAttributeCode.CIDescription)
            {
                Description = a.StringValue;
            }
            else if (systemAttributeCode == SystemAttributeCode.CIDeploymentDate)
            {
                DeploymentDate = a.DateTimeValue;
            }
            else if (systemAttributeCode == SystemAttributeCode.CIDisabled)
            {
                // Calling .Value on a null BitValue throws InvalidOperationException, so a
                // disabled edit must carry a bit.
                Disabled = a.BitValue.Value;
            }
            else if (systemAttributeCode == SystemAttributeCode.CIAsset)
            {
                AssetId = a.IdValue;
            }
            else if (systemAttributeCode == SystemAttributeCode.CIPerson)
            {
                PersonId = a.IdValue;
            }
            else if (systemAttributeCode == SystemAttributeCode.CIDocument)
            {
                DocumentId = a.IdValue;
            }
            else if (systemAttributeCode == SystemAttributeCode.CIOrganization)
            {
                OrganizationId = a.IdValue;
            }
            else if (systemAttributeCode == SystemAttributeCode.CIOrganizationalStructure || systemAttributeCode == SystemAttributeCode.AssetOrganizationalStructure)
            {
                // Both the CI and the Asset organizational structure codes write this one column.
                OrganizationalStructureId = a.IdValue;
            }
            else if (systemAttributeCode == SystemAttributeCode.CILocationStructure || systemAttributeCode == SystemAttributeCode.AssetLocationStructure)
            {
                // Both the CI and the Asset location structure codes write this one column.
                LocationStructureId = a.IdValue;
            }
            else if (systemAttributeCode == SystemAttributeCode.CIUserGroup)
            {
                UserGroupId = a.IdValue;
            }
            else if (attributeDefeinition.ControlType != AttributeControlType.SingleSelect && attributeDefeinition.ControlType != AttributeControlType.MultiSelect)
            {
                // Plain attributes are treated as one row per AttributeId: the existing row is
                // reused, or a new one is started that carries this item's DralaDexId.
                var newAttribute = AttributeValues.FirstOrDefault(c => c.AttributeId == a.AttributeId);

                if (newAttribute == null)
                {
                    newAttribute = new ConfigurationItemAttributeValue();
                    newAttribute.Id = Guid.NewGuid();
                    newAttribute.DralaDexId = DralaDexId;
                }

                // Every value field is copied from the input, so fields left null in the DTO clear
                // the stored ones.
                newAttribute.BitValue = a.BitValue;
                newAttribute.AttributeId = a.AttributeId;
                newAttribute.DataType = (AttributeDataType)a.DataType;
                newAttribute.BitValue = a.BitValue;
                newAttribute.DateTimeValue = a.DateTimeValue;
                newAttribute.DictionaryValueId = a.DictionaryValueId;
                newAttribute.NumericValue = a.NumericValue;
                newAttribute.StringValue = a.StringValue;
                newAttribute.DecimalValue = a.DecimalValue;

                // The row is added only when no row for this AttributeId exists, that is, when it
                // was created above; an existing row is already in the list and was updated in
                // place.
                if (!AttributeValues.Any(c => c.AttributeId == a.AttributeId))
                    AttributeValues.Add(newAttribute);
            }
            else if (attributeDefeinition.DataType == AttributeDataType.DictionaryValue)
            {
                // The rows to drop are picked before any adds, so rows created in the loop never
                // land in removeList. Example: stored ids {A,B} and submitted [B,C] give
                // removeList [A]; B is kept, C is added, then A is removed, leaving {B,C}. An
                // empty submitted list removes every row for the attribute.
                var removeList = AttributeValues.Where(c => c.AttributeId == a.AttributeId && !a.DictionaryValueIds.Any(y => y == c.DictionaryValueId)).ToList();
                foreach (var id in a.DictionaryValueIds)
                {
                    var newAttribute = AttributeValues.FirstOrDefault(c => c.AttributeId == a.AttributeId && c.DictionaryValueId == id);
                    if (newAttribute == null)
                    {
                        newAttribute = new ConfigurationItemAttributeValue();
                        newAttribute.Id = Guid.NewGuid();
                        newAttribute.DralaDexId = DralaDexId;
                    }

                    newAttribute.AttributeId = a.AttributeId;
                    newAttribute.DataType = (AttributeDataType)a.DataType;
                    newAttribute.DictionaryValueId = id;

                    // Duplicate ids in the input are absorbed, because the second occurrence finds
                    // the row added by the first.
                    if (!AttributeValues.Any(c => c.AttributeId == a.AttributeId && c.DictionaryValueId == id))
                        AttributeValues.Add(newAttribute);
                }

                foreach (var rem in removeList)
                {
                    AttributeValues.Remove(rem);
                }
            }
            else if (attributeDefeinition.DataType == AttributeDataType.String)
            {
                // Same sync as the dictionary branch, matching rows by StringValue instead; string
                // equality here is ordinal and case-sensitive.
                var removeList = AttributeValues.Where(c => c.AttributeId == a.AttributeId && !a.StringValueList.Any(y => y == c.StringValue)).ToList();
                foreach (var val in a.StringValueList)
                {
                    var newAttribute = AttributeValues.FirstOrDefault(c => c.AttributeId == a.AttributeId && c.StringValue == val);
                    if (newAttribute == null)
                    {
                        newAttribute = new ConfigurationItemAttributeValue();
                        newAttribute.Id = Guid.NewGuid();
                        newAttribute.DralaDexId = DralaDexId;
                    }

                    newAttribute.AttributeId = a.AttributeId;
                    newAttribute.DataType = (AttributeDataType)a.DataType;
                    newAttribute.StringValue = val;

                    if (!AttributeValues.Any(c => c.AttributeId == a.AttributeId && c.StringValue == val))
                        AttributeValues.Add(newAttribute);
                }
                foreach (var rem in removeList)
                {
                    AttributeValues.Remove(rem);
                }
            }
        }

        /// <summary>
        /// Folds each select attribute's per-value rows into one row: dictionary-typed rows into
        /// DictionaryValueIds and string-typed rows into StringValueList. Example: rows (X, dict 1)
        /// and (X, dict 2) become one new row for X with DictionaryValueIds [1, 2], and the two
        /// originals are removed. A null AttributeValues leaves the method doing nothing.
        /// </summary>
        public void MapDictionaryAttributes()
        {
            if (AttributeValues != null)
            {
                // The filter reads Attribute on every row, so each row's Attribute must be loaded.
                var lookupIds = AttributeValues
                    .Where(x => (x.Attribute.ControlType == AttributeControlType.SingleSelect || x.Attribute.ControlType == AttributeControlType.MultiSelect) && x.DataType == AttributeDataType.DictionaryValue)
                    .Select(x => x.AttributeId).Distinct().ToList();

                // Captured before the new rows are added, so only the original per-value rows are
                // removed later.
                var lookupAttVals = AttributeValues
                    .Where(x => (x.Attribute.ControlType == AttributeControlType.SingleSelect || x.Attribute.ControlType == AttributeControlType.MultiSelect) && x.DataType == AttributeDataType.DictionaryValue).ToList();

                foreach (var attId in lookupIds)
                {
                    // The list gathers every row with this AttributeId, and
                    // DictionaryValueId.Value requires each of those rows to hold an id.
                    var newAttribute = new ConfigurationItemAttributeValue()
                    {
                        Id = Guid.NewGuid(),
                        DralaDexId = DralaDexId,
                        AttributeId = attId,
                        Attribute = AttributeValues.Where(x => x.AttributeId == attId).FirstOrDefault()?.Attribute,
                        DictionaryValueIds = AttributeValues.Where(x => x.AttributeId == attId).Select(x => x.DictionaryValueId.Value).ToList()
                    };

                    // Attribute is non-null here because the filter above already read it on every
                    // row.
                    newAttribute.DataType = newAttribute.Attribute.DataType;

                    AttributeValues.Add(newAttribute);
                }

                foreach (var att in lookupAttVals)
                {
                    AttributeValues.Remove(att);
                }

                // Runs after the dictionary rows are removed and follows the same pattern for the
                // String data type, collecting StringValue into StringValueList.
                var textArrayIds = AttributeValues
                    .Where(x => (x.Attribute.ControlType == AttributeControlType.SingleSelect || x.Attribute.ControlType == AttributeControlType.MultiSelect) && x.DataType == AttributeDataType.String)
                    .Select(x => x.AttributeId).Distinct().ToList();

                var textArrayAttVals = AttributeValues
                    .Where(x => (x.Attribute.ControlType == AttributeControlType.SingleSelect || x.Attribute.ControlType == AttributeControlType.MultiSelect) && x.DataType == AttributeDataType.String).ToList();

                foreach (var attId in textArrayIds)
                {
                    var newAttribute = new ConfigurationItemAttributeValue()
                    {
                        Id = Guid.NewGuid(),
                        DralaDexId = DralaDexId,
                        AttributeId = attId,
                        Attribute = AttributeValues.Where(x => x.AttributeId == attId).FirstOrDefault()?.Attribute,
                        StringValueList = AttributeValues.Where(x => x.AttributeId == attId).Select(x => x.StringValue).ToList()
                    };

                    newAttribute.DataType = newAttribute.Attribute.DataType;

                    AttributeValues.Add(newAttribute);
                }

                foreach (var item in textArrayAttVals)
                {
                    AttributeValues.Remove(item);
                }
            }
        }
    }
}
