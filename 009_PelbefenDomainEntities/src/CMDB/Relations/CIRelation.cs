/*
 * Models a directed link between a parent and a child configuration item, typed by a relation
 * type, with its own attribute values and an in-memory log of attribute changes. Two structure ids
 * are plain properties whose setters record a change; every other attribute lives in
 * AttributeValues and is written through UpdateAttributeValue, which adds, updates or removes rows
 * and records Create, Update or Delete entries in Changes. All recording funnels through
 * ChangeAttribute, which logs only when the old and new values differ. MapDictionaryAttributes
 * reshapes loaded select-type values, collapsing per-item rows into one row per attribute that
 * carries the full list.
 */
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Domain.Entities.CMDB.ConfigurationItems;
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.Users;
using Pelbefen.Shared;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition;
using System;
using System.Collections.Generic;

namespace Pelbefen.Domain.Entities.CMDB.Relations
{
    /// <summary>
    /// Keeps creation, disable and removal audit fields alongside the link; only the two structure
    /// ids and AttributeValues feed the change log.
    /// </summary>
    public class CIRelation : BaseModel, IAttributeModel
    {
        /// <summary>
        /// Filled by the structure-id setters and UpdateAttributeValue; nothing in this class
        /// clears it or removes entries, so they accumulate.
        /// </summary>
        private List<AttributeChange> changes = new();
        private Guid? organizationalStructureId;
        private Guid? locationStructureId;

        public List<AttributeChange> Changes => changes;
        public Guid ParentCIId { get; set; }
        public ConfigurationItem ParentCI { get; set; } = null!;
        public Guid ChildCIId { get; set; }
        public ConfigurationItem ChildCI { get; set; } = null!;

        public Guid RelationTypeId { get; set; }
        public CIRelationType RelationType { get; set; } = null!;
        /// <summary>
        /// Setting this appends an Update entry keyed by the system attribute code, with no
        /// definition id, only when the value differs; assigning the same id leaves Changes
        /// untouched.
        /// </summary>
        public Guid? OrganizationalStructureId { get => organizationalStructureId; set => this.UpdateAttribute(ref organizationalStructureId, value, SystemAttributeCode.CIRelationOrganizationalStructure); }
        public Guid? LocationStructureId { get => locationStructureId; set => this.UpdateAttribute(ref locationStructureId, value, SystemAttributeCode.CIRelationLocationStructure); }
        /// <summary>
        /// Holds one row per scalar attribute and one row per selected item for select-type
        /// attributes, until MapDictionaryAttributes collapses the latter.
        /// </summary>
        public List<CIRelationAttributeValue> AttributeValues { get; set; }
        public Guid? CreatingIssueId { get; set; }
        public Guid? CreatingIssueRelationId { get; set; }

        public string CreatedBy { get; set; } = null!;
        public Guid? CreatedByUserId { get; set; }
        public DateTime CreatedDate { get; set; }

        public Guid? DisablingIssueId { get; set; }
        public Guid? DisablingIssueRelationId { get; set; }

        public bool Disabled { get; set; } = false;
        public string? DisabledBy { get; set; }
        public Guid? DisabledByUserId { get; set; }
        public DateTime? DisabledDate { get; set; }

        public string RemovedBy { get; set; } = null!;
        public Guid? RemovedByUserId { get; set; }
        public DateTime? RemovedDate { get; set; }

        #region CI Inheritance

        public bool InheritedFromUserGroup { get; set; } = false;

        #endregion

        /// <summary>
        /// Every instance starts with a new Guid Id and an empty AttributeValues list, so
        /// UpdateAttributeValue can be called straight away.
        /// </summary>
        public CIRelation()
        {
            this.Id = Guid.NewGuid();
            this.AttributeValues = new();
        }

        /// <summary>
        /// Applies one incoming value, choosing a path by the definition: the two system structure
        /// attributes go to their properties, non-select controls replace a single row, and select
        /// controls sync a set of rows for dictionary or string data. A select attribute with any
        /// other data type is ignored.
        /// </summary>
        public void UpdateAttributeValue(AttributeDefinition attributeDefeinition, AttributeValueForManipulationDto a)
        {
            if (attributeDefeinition.SystemAttributeCode == SystemAttributeCode.CIRelationOrganizationalStructure)
            {
                this.OrganizationalStructureId = a.IdValue;
                return;
            }
            if (attributeDefeinition.SystemAttributeCode == SystemAttributeCode.CIRelationLocationStructure)
            {
                this.LocationStructureId = a.IdValue;
                return;
            }

            if (attributeDefeinition.ControlType != AttributeControlType.MultiSelect && attributeDefeinition.ControlType != AttributeControlType.SingleSelect)
            {
                // Reuses the existing row for this attribute, or builds a detached one that is
                // added to the list further down only if none existed.
                var currentAttribute = this.AttributeValues.FirstOrDefault(c => c.AttributeId == a.AttributeId);
                if (currentAttribute == null)
                {
                    currentAttribute = new CIRelationAttributeValue { Id = Guid.NewGuid(), DralaDexId = this.DralaDexId };
                }

                // Old and new texts take the first non-null typed field in the order bit, date,
                // dictionary id, number, decimal, string; e.g. BitValue null and NumericValue 3
                // gives "3". Only these texts reach the change log.
                var oldVal = currentAttribute.BitValue?.ToString() ?? currentAttribute.DateTimeValue?.ToString() ?? currentAttribute.DictionaryValueId?.ToString() ?? currentAttribute.NumericValue?.ToString() ?? currentAttribute.DecimalValue?.ToString() ?? currentAttribute.StringValue?.ToString();

                currentAttribute.BitValue = a.BitValue;
                currentAttribute.AttributeId = a.AttributeId;
                currentAttribute.DataType = (AttributeDataType)(int)a.DataType;
                currentAttribute.BitValue = a.BitValue;
                currentAttribute.DateTimeValue = a.DateTimeValue;
                currentAttribute.DictionaryValueId = a.DictionaryValueId;
                currentAttribute.NumericValue = a.NumericValue;
                currentAttribute.StringValue = a.StringValue;
                currentAttribute.DecimalValue = a.DecimalValue;

                var newVal = a.BitValue?.ToString() ?? a.DateTimeValue?.ToString() ?? a.DictionaryValueId?.ToString() ?? a.NumericValue?.ToString() ?? a.DecimalValue?.ToString() ?? a.StringValue?.ToString();
                // The row was looked up before assignment, so absence here means it is new: it is
                // added and logged as Create, with nothing logged if every typed value is null.
                if (!this.AttributeValues.Any(c => c.AttributeId == a.AttributeId))
                {
                    this.AttributeValues.Add(currentAttribute);

                    AddAttribute(newVal, attributeDefinitionId: attributeDefeinition.Id);
                    return;
                }
                // For an existing row an Update entry is written only when the old and new texts
                // differ; oldVal is a local, so the ref write-back does not touch the row.
                UpdateAttribute(ref oldVal, newVal, attributeDefinitionId: attributeDefeinition.Id);
            }
            else
            {
                if (attributeDefeinition.DataType == AttributeDataType.DictionaryValue)
                {
                    // Materialized before any adds, so it holds only rows of this attribute whose
                    // dictionary id is not in the incoming list; a null list counts as empty and
                    // marks every current row for removal.
                    var removeLst = this.AttributeValues.Where(c => c.AttributeId == a.AttributeId && !(a.DictionaryValueIds ?? new List<Guid>()).Any(y => y == c.DictionaryValueId)).ToList();
                    // Example: current ids {A, B}, incoming {B, C}: C is added and logged as
                    // Create, A is removed and logged as Delete, B stays with no entry. A repeated
                    // id in the input finds the row added on its first pass, so it is stored once.
                    foreach (var dicId in a.DictionaryValueIds ?? new List<Guid>())
                    {
                        var currentAttribute = this.AttributeValues.FirstOrDefault(c => c.AttributeId == a.AttributeId && c.DictionaryValueId == dicId);
                        if (currentAttribute == null)
                        {
                            currentAttribute = new CIRelationAttributeValue { Id = Guid.NewGuid(), DralaDexId = this.DralaDexId };
                        }

                        currentAttribute.AttributeId = a.AttributeId;
                        currentAttribute.DataType = (AttributeDataType)(int)a.DataType;
                        currentAttribute.DictionaryValueId = dicId;

                        var newVal = dicId.ToString();
                        if (!this.AttributeValues.Any(c => c.AttributeId == a.AttributeId && c.DictionaryValueId == dicId))
                        {
                            this.AttributeValues.Add(currentAttribute);

                            AddAttribute(newVal, attributeDefinitionId: attributeDefeinition.Id);
                        }
                    }

                    foreach (var removedValue in removeLst)
                    {
                        var dicId = removedValue.DictionaryValueId?.ToString();
                        this.AttributeValues.Remove(removedValue);

                        // The Delete entry carries the removed id as its new text, since
                        // RemoveAttribute starts from a default old value.
                        RemoveAttribute(dicId, attributeDefinitionId: attributeDefeinition.Id);
                    }
                    return;
                }

                if (attributeDefeinition.DataType == AttributeDataType.String)
                {
                    // Same set sync as the dictionary branch, matched on StringValue instead of
                    // DictionaryValueId; strings compare ordinally, so case variants count as
                    // different items.
                    var removeLst = this.AttributeValues.Where(c => c.AttributeId == a.AttributeId && !(a.StringValueList ?? new List<string>()).Any(y => y == c.StringValue)).ToList();
                    foreach (var val in a.StringValueList ?? new List<string>())
                    {
                        var currentAttribute = this.AttributeValues.FirstOrDefault(c => c.AttributeId == a.AttributeId && c.StringValue == val);
                        if (currentAttribute == null)
                        {
                            currentAttribute = new CIRelationAttributeValue { Id = Guid.NewGuid(), DralaDexId = this.DralaDexId };
                        }

                        currentAttribute.AttributeId = a.AttributeId;
                        currentAttribute.DataType = (AttributeDataType)(int)a.DataType;
                        currentAttribute.StringValue = val;

                        var newVal = val;
                        if (!this.AttributeValues.Any(c => c.AttributeId == a.AttributeId && c.StringValue == val))
                        {
                            this.AttributeValues.Add(currentAttribute);

                            AddAttribute(newVal, attributeDefinitionId: attributeDefeinition.Id);
                        }
                    }

                    foreach (var removedValue in removeLst)
                    {
                        var oldVal = removedValue.StringValue;
                        this.AttributeValues.Remove(removedValue);

                        RemoveAttribute(oldVal, attributeDefinitionId: attributeDefeinition.Id);
                    }
                    return;
                }
            }

        }

        /// <summary>
        /// Collapses per-item rows of select-type attributes into one row per attribute: dictionary
        /// rows become a row holding DictionaryValueIds, then string rows a row holding
        /// StringValueList, and the originals are removed. Every row must have Attribute loaded,
        /// since the filters read Attribute.ControlType. E.g. three rows for attribute X with ids
        /// A, B, C become one row for X with [A, B, C].
        /// </summary>
        public void MapDictionaryAttributes()
        {
            if (this.AttributeValues != null)
            {
                var dictionaryIds = this.AttributeValues.Where(x => (x.Attribute.ControlType == AttributeControlType.MultiSelect || x.Attribute.ControlType == AttributeControlType.SingleSelect) && x.DataType == AttributeDataType.DictionaryValue).Select(x => x.AttributeId).Distinct().ToList();
                // Captured before the grouped rows are added, so the removal loop below deletes
                // only the originals and keeps the new ones.
                var dictionaryAttributes = this.AttributeValues.Where(x => (x.Attribute.ControlType == AttributeControlType.MultiSelect || x.Attribute.ControlType == AttributeControlType.SingleSelect) && x.DataType == AttributeDataType.DictionaryValue).ToList();
                foreach (var attId in dictionaryIds)
                {
                    var at = new CIRelationAttributeValue()
                    {
                        Id = Guid.NewGuid(),
                        DralaDexId = this.DralaDexId,
                        AttributeId = attId,
                        Attribute = this.AttributeValues.Where(x => x.AttributeId == attId).FirstOrDefault()?.Attribute,
                        DictionaryValueIds = this.AttributeValues.Where(x => x.AttributeId == attId).Select(x => x.DictionaryValueId.Value).ToList()
                    };
                    at.DataType = at.Attribute.DataType;

                    this.AttributeValues.Add(at);
                }

                foreach (var att in dictionaryAttributes)
                {
                    this.AttributeValues.Remove(att);
                }


                // Runs after the dictionary pass, whose grouped rows keep the DictionaryValue type
                // and so are not picked up here.
                var stringArrayIds = this.AttributeValues.Where(x => (x.Attribute.ControlType == AttributeControlType.MultiSelect || x.Attribute.ControlType == AttributeControlType.SingleSelect) && x.DataType == AttributeDataType.String).Select(x => x.AttributeId).Distinct().ToList();
                var stringArrayAttributes = this.AttributeValues.Where(x => (x.Attribute.ControlType == AttributeControlType.MultiSelect || x.Attribute.ControlType == AttributeControlType.SingleSelect) && x.DataType == AttributeDataType.String).ToList();
                foreach (var attId in stringArrayIds)
                {
                    var at = new CIRelationAttributeValue()
                    {
                        Id = Guid.NewGuid(),
                        DralaDexId = this.DralaDexId,
                        AttributeId = attId,
                        Attribute = this.AttributeValues.Where(x => x.AttributeId == attId).FirstOrDefault()?.Attribute,
                        StringValueList = this.AttributeValues.Where(x => x.AttributeId == attId).Select(x => x.StringValue).ToList()
                    };
                    at.DataType = at.Attribute.DataType;
                    this.AttributeValues.Add(at);
                }
                foreach (var att in stringArrayAttributes)
                {
                    this.AttributeValues.Remove(att);
                }
            }
        }

        /// <summary>
        /// Logs a Delete from a default old value, so the removed value becomes the entry's new
        /// text; a null value logs nothing.
        /// </summary>
        private bool RemoveAttribute<T>(T val, Guid? systemAttributeCode = null, Guid? attributeDefinitionId = null)
        {
            T old = default;
            return this.ChangeAttribute(ref old, val, AttributeChangeType.Delete, systemAttributeCode, attributeDefinitionId);
        }

        /// <summary>
        /// Logs a Create from a default old value; nothing is logged when val is null.
        /// </summary>
        private bool AddAttribute<T>(T val, Guid? systemAttributeCode = null, Guid? attributeDefinitionId = null)
        {
            T old = default;
            return this.ChangeAttribute(ref old, val, AttributeChangeType.Create, systemAttributeCode, attributeDefinitionId);
        }
        private bool UpdateAttribute<T>(ref T oldValue, T newValue, Guid? systemAttributeCode = null, Guid? attributeDefinitionId = null)
        {
            return this.ChangeAttribute(ref oldValue, newValue, AttributeChangeType.Update, systemAttributeCode, attributeDefinitionId);
        }

        /// <summary>
        /// Records a change only when exactly one side is null or the values are unequal by Equals;
        /// two nulls or equal values return false and leave oldValue alone. On a change it appends
        /// an entry with both values as text and writes newValue back through ref, which is how the
        /// property setters store their value.
        /// </summary>
        private bool ChangeAttribute<T>(ref T oldValue, T newValue, AttributeChangeType changeType, Guid? systemAttributeCode = null, Guid? attributeDefinitionId = null)
        {
            if ((oldValue == null && newValue != null)
               || (oldValue != null && newValue == null)
               || (oldValue != null && oldValue.Equals(newValue) == false))
            {
                var changeModel = new AttributeChange()
                {
                    SystemAttributeCode = systemAttributeCode,
                    AttributeDefinitionId = attributeDefinitionId,
                    PreviousValueText = oldValue == null ? null : oldValue.ToString(),
                    ValueText = newValue == null ? null : newValue.ToString(),
                    ChangeType = changeType
                };
                changes.Add(changeModel);
                oldValue = newValue;
                return true;
            }
            return false;
        }
    }

}
