/*
 * Holds an editable configuration item and keeps a log of the attribute edits made to it. Setters
 * of the tracked built-in properties and UpdateAttributeValue both funnel into ChangeAttribute,
 * which writes the new value and appends an AttributeChange to Changes only when the value
 * differs. UpdateAttributeValue routes an incoming DTO by the definition's system code to a
 * property setter, or otherwise edits the AttributeValues rows and logs Create, Update or Delete
 * entries. MapDictionaryAttributes reshapes loaded rows so each select attribute becomes one row
 * carrying a list of values, and logs nothing.
 */
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Shared;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition;

namespace Pelbefen.Domain.Entities.CMDB.ConfigurationItems;

public class ConfigurationItemToEdit : BaseModel, IAttributeModel
{
    public Guid CITypeId { get; set; }

    private string name;
    public string Name
    {
        get
        {
            return name;
        }
        set
        {
            // Goes through UpdateAttribute, so the field is written and an Update entry tagged
            // with this system code is logged only when the value differs; assigning the current
            // value leaves both untouched. The same holds for the other tracked setters, including
            // while the object is first populated, so loading values through these setters also
            // adds entries to Changes.
            UpdateAttribute(ref this.name, value, SystemAttributeCode.CIName);
        }
    }
    private string description;
    public string Description
    {
        get
        {
            return description;
        }
        set
        {
            UpdateAttribute(ref this.description, value, SystemAttributeCode.CIDescription);
        }
    }
    /// <summary>
    /// Plain property: CITypeId, DisplayValue, the companion name and path properties, LicenseId,
    /// LicenseInventoryId, VInfrastructureElementId and ObjectId are not tracked, so setting them
    /// adds nothing to Changes.
    /// </summary>
    public string DisplayValue { get; set; }

    private Guid? assetId;
    public Guid? AssetId
    {
        get
        {
            return assetId;
        }
        set
        {
            UpdateAttribute(ref this.assetId, value, SystemAttributeCode.CIAsset);
        }
    }
    public string AssetDisplayValue { get; set; }

    private Guid? personId;
    public Guid? PersonId
    {
        get
        {
            return personId;
        }
        set
        {
            UpdateAttribute(ref this.personId, value, SystemAttributeCode.CIPerson);
        }
    }
    public string PersonFullName { get; set; }

    public Guid? LicenseId { get; set; }

    private Guid? documentId;
    public Guid? DocumentId
    {
        get
        {
            return documentId;
        }
        set
        {
            UpdateAttribute(ref this.documentId, value, SystemAttributeCode.CIDocument);
        }
    }
    public string DocumentDisplayName { get; set; }

    private Guid? organizationId;
    public Guid? OrganizationId
    {
        get
        {
            return organizationId;
        }
        set
        {
            UpdateAttribute(ref this.organizationId, value, SystemAttributeCode.CIOrganization);
        }
    }
    public string OrganizationName { get; set; }

    private Guid? locationStructureId;
    public Guid? LocationStructureId
    {
        get
        {
            return locationStructureId;
        }
        set
        {
            UpdateAttribute(ref this.locationStructureId, value, SystemAttributeCode.CILocationStructure);
        }
    }
    public string LocationStructureFullPathName { get; set; }

    private Guid? organizationalStructureId;
    public Guid? OrganizationalStructureId
    {
        get
        {
            return organizationalStructureId;
        }
        set
        {
            UpdateAttribute(ref this.organizationalStructureId, value, SystemAttributeCode.CIOrganizationalStructure);
        }
    }
    public string OrganizationalStructureFullPathName { get; set; }

    private Guid? userGroupId;
    public Guid? UserGroupId
    {
        get
        {
            return userGroupId;
        }
        set
        {
            UpdateAttribute(ref this.userGroupId, value, SystemAttributeCode.CIUserGroup);
        }
    }
    public string UserGroupDisplayName { get; set; }

    public Guid? LicenseInventoryId { get; set; }
    public Guid? VInfrastructureElementId { get; set; }

    private bool disabled;
    public bool Disabled
    {
        get
        {
            return disabled;
        }
        set
        {
            // With a non-nullable bool the null tests in ChangeAttribute never match, so Equals
            // alone decides; false to true logs one Update.
            UpdateAttribute(ref this.disabled, value, SystemAttributeCode.CIDisabled);
        }
    }

    public string ObjectId { get; set; }

    private DateTime? deploymentDate;
    public DateTime? DeploymentDate
    {
        get
        {
            return deploymentDate;
        }
        set
        {
            UpdateAttribute(ref this.deploymentDate, value, SystemAttributeCode.CIDeploymentDate);
        }
    }

    /// <summary>
    /// Custom attribute rows; null until UpdateAttributeValue first takes its generic path, where
    /// an empty list is created.
    /// </summary>
    public List<ConfigurationItemAttributeValue>? AttributeValues { get; set; }


    /// <summary>
    /// Log appended by ChangeAttribute; Changes exposes this same list instance, so callers read
    /// and can modify it directly.
    /// </summary>
    private List<AttributeChange> changes = new List<AttributeChange>();

    public List<AttributeChange> Changes => this.changes;

    /// <summary>
    /// Applies one submitted value for the given definition. Built-in attributes are recognised by
    /// the definition's system code and assigned through the tracked setters; any other definition
    /// edits AttributeValues, where select controls keep one row per chosen value and other
    /// controls keep a single row per attribute.
    /// </summary>
    public void UpdateAttributeValue(AttributeDefinition attributeDefeinition, AttributeValueForManipulationDto a)
    {
        var code = attributeDefeinition.SystemAttributeCode.GetValueOrDefault();
        if (code == SystemAttributeCode.CIName)
        {
            this.Name = a.StringValue;
        }
        else if (code == SystemAttributeCode.CIDescription)
        {
            this.Description = a.StringValue;
        }
        else if (code == SystemAttributeCode.CIDisabled)
        {
            // BitValue must be present for this attribute; reading Value of a null nullable throws
            // InvalidOperationException.
            this.Disabled = a.BitValue.Value;
        }
        else if (code == SystemAttributeCode.CIAsset)
        {
            this.AssetId = a.IdValue;
        }
        else if (code == SystemAttributeCode.CIPerson)
        {
            this.PersonId = a.IdValue;
        }
        else if (code == SystemAttributeCode.CIUserGroup)
        {
            this.UserGroupId = a.IdValue;
        }
        else if (code == SystemAttributeCode.CIDocument)
        {
            this.DocumentId = a.IdValue;
        }
        else if (code == SystemAttributeCode.CIOrganization)
        {
            this.OrganizationId = a.IdValue;
        }
        else if (code == SystemAttributeCode.CIOrganizationalStructure || code == SystemAttributeCode.AssetOrganizationalStructure)
        {
            // The asset-level structure codes also land on the CI properties, so the logged entry
            // carries the CI code set by the setter, not the incoming asset code; the same applies
            // to the location branch below.
            this.OrganizationalStructureId = a.IdValue;
        }
        else if (code == SystemAttributeCode.CILocationStructure || code == SystemAttributeCode.AssetLocationStructure)
        {
            this.LocationStructureId = a.IdValue;
        }
        else if (code == SystemAttributeCode.CIDeploymentDate)
        {
            this.DeploymentDate = a.DateTimeValue;
        }
        else
        {
            // Created on first use so the row edits below never see null.
            this.AttributeValues ??= new List<ConfigurationItemAttributeValue>();
            if (attributeDefeinition.ControlType == AttributeControlType.SingleSelect || attributeDefeinition.ControlType == AttributeControlType.MultiSelect)
            {
                if (attributeDefeinition.DataType == AttributeDataType.DictionaryValue)
                {
                    // Snapshot, taken before anything is added, of this attribute's rows whose
                    // dictionary id is no longer selected; ToList keeps the later Remove calls
                    // from changing what is being enumerated.
                    var itemsToRemove = this.AttributeValues.Where(c => c.AttributeId == a.AttributeId && !a.DictionaryValueIds.Any(y => y == c.DictionaryValueId)).ToList();
                    foreach (var id in a.DictionaryValueIds)
                    {
                        // Reuses the existing row for this id or prepares a fresh one carrying
                        // this item's DralaDexId; only a fresh one is added below.
                        var add = this.AttributeValues.FirstOrDefault(c => c.AttributeId == a.AttributeId && c.DictionaryValueId == id);
                        if (add == null)
                        {
                            add = new ConfigurationItemAttributeValue
                            {
                                Id = Guid.NewGuid(),
                                DralaDexId = this.DralaDexId,
                            };
                        }
                        add.AttributeId = a.AttributeId;
                        add.DataType = (AttributeDataType)a.DataType;
                        add.DictionaryValueId = id;
                        var val = id.ToString();

                        // A reused row is already in the list, so it is skipped; a fresh row is
                        // added and logged as Create. A repeated id in the input finds the row
                        // added on its first pass, so it makes no second row or entry. Example:
                        // rows {A,B} and input {B,C} log Create C here, then Delete A below.
                        if (!this.AttributeValues.Any(c => c.AttributeId == a.AttributeId && c.DictionaryValueId == id))
                        {
                            this.AttributeValues.Add(add);
                            this.AddAttribute(val, attributeDefinitionId: attributeDefeinition.Id);
                        }
                    }
                    // Removals run after additions. RemoveAttribute puts the removed id in
                    // ValueText with a null PreviousValueText and type Delete; a row with no
                    // dictionary id logs nothing, since both sides are null.
                    foreach (var item in itemsToRemove)
                    {
                        var val = item.DictionaryValueId?.ToString();
                        this.AttributeValues.Remove(item);
                        this.RemoveAttribute(val, attributeDefinitionId: attributeDefeinition.Id);
                    }
                }
                else if (attributeDefeinition.DataType == AttributeDataType.String)
                {
                    // Same reconciliation as the dictionary branch, keyed on StringValue instead
                    // of DictionaryValueId.
                    var itemsToRemove = this.AttributeValues.Where(c => c.AttributeId == a.AttributeId && !a.StringValueList.Any(y => y == c.StringValue)).ToList();
                    foreach (var val in a.StringValueList)
                    {
                        var add = this.AttributeValues.FirstOrDefault(c => c.AttributeId == a.AttributeId && c.StringValue == val);
                        if (add == null)
                        {
                            add = new ConfigurationItemAttributeValue
                            {
                                Id = Guid.NewGuid(),
                                DralaDexId = this.DralaDexId,
                            };
                        }
                        add.AttributeId = a.AttributeId;
                        add.DataType = (AttributeDataType)a.DataType;
                        add.StringValue = val;
                        var valString = val;
                        if (!this.AttributeValues.Any(c => c.AttributeId == a.AttributeId && c.StringValue == val))
                        {
                            this.AttributeValues.Add(add);
                            this.AddAttribute(valString, attributeDefinitionId: attributeDefeinition.Id);
                        }
                    }
                    foreach (var item in itemsToRemove)
                    {
                        var val = item.StringValue;
                        this.AttributeValues.Remove(item);
                        this.RemoveAttribute(val, attributeDefinitionId: attributeDefeinition.Id);
                    }
                }
            }
            else
            {
                // Non-select controls keep one row per attribute: the first row for it is reused,
                // otherwise a new one is prepared.
                var attributeValue = this.AttributeValues.FirstOrDefault(c => c.AttributeId == a.AttributeId) ?? new ConfigurationItemAttributeValue
                {
                    Id = Guid.NewGuid(),
                    DralaDexId = this.DralaDexId,
                };
                // Text of the row's current value, taken before the row is overwritten: the first
                // non-null of bit, date, dictionary id, number, decimal and string, in that order.
                var oldValue = attributeValue.BitValue?.ToString() ?? attributeValue.DateTimeValue?.ToString() ?? attributeValue.DictionaryValueId?.ToString() ?? attributeValue.NumericValue?.ToString() ?? attributeValue.DecimalValue?.ToString() ?? attributeValue.StringValue?.ToString();
                attributeValue.BitValue = a.BitValue;
                attributeValue.AttributeId = a.AttributeId;
                attributeValue.DataType = (AttributeDataType)a.DataType;
                attributeValue.BitValue = a.BitValue;
                attributeValue.DateTimeValue = a.DateTimeValue;
                attributeValue.DictionaryValueId = a.DictionaryValueId;
                attributeValue.NumericValue = a.NumericValue;
                attributeValue.StringValue = a.StringValue;
                attributeValue.DecimalValue = a.DecimalValue;
                // Same precedence applied to the incoming DTO; the result then replaces
                // StringValue, so the row stores the text form of whatever value it holds, e.g. a
                // true bit becomes "True".
                var val = a.BitValue?.ToString() ?? a.DateTimeValue?.ToString() ?? a.DictionaryValueId?.ToString() ?? a.NumericValue?.ToString() ?? a.DecimalValue?.ToString() ?? a.StringValue?.ToString();
                attributeValue.StringValue = val;
                // A new row is added and logged as Create; an existing one logs Update only if the
                // text changed, e.g. number 5 to 7 gives previous "5" and new "7". The ref here
                // targets a local, so only the log is affected.
                if (!this.AttributeValues.Any(c => c.AttributeId == a.AttributeId))
                {
                    this.AttributeValues.Add(attributeValue);
                    this.AddAttribute(val, attributeDefinitionId: attributeDefeinition.Id);
                }
                else
                {
                    this.UpdateAttribute(ref oldValue, val, attributeDefinitionId: attributeDefeinition.Id);
                }
            }
        }
    }

    /// <summary>
    /// Collapses the per-value rows of select attributes into one row per attribute holding the
    /// values as a list, first for dictionary data, then for strings. Each row's Attribute must be
    /// loaded, since its ControlType is read directly. Rows change only in the list; nothing is
    /// logged. Example: rows (X,d1) and (X,d2) become one row for X with DictionaryValueIds
    /// [d1,d2].
    /// </summary>
    public void MapDictionaryAttributes()
    {
        if (this.AttributeValues != null)
        {
            // Distinct attribute ids drive one new row each; the companion list below snapshots
            // the original rows so they can be removed after the new ones are added.
            var attrsWithMultipleDictionaryValues =
                this.AttributeValues.Where(x => (x.Attribute.ControlType == AttributeControlType.SingleSelect || x.Attribute.ControlType == AttributeControlType.MultiSelect) && x.DataType == AttributeDataType.DictionaryValue).Select(x => x.AttributeId).Distinct().ToList();

            var attrsWithMultipleDictionaryValuesList = this.AttributeValues.Where(x => (x.Attribute.ControlType == AttributeControlType.SingleSelect || x.Attribute.ControlType == AttributeControlType.MultiSelect) && x.DataType == AttributeDataType.DictionaryValue).ToList();

            foreach (var attId in attrsWithMultipleDictionaryValues)
            {
                // The new row takes Attribute from the first row for this id and collects every
                // row's dictionary id; Value requires each of those rows to have one.
                var filed = new ConfigurationItemAttributeValue
                {
                    Id = Guid.NewGuid(),
                    DralaDexId = this.DralaDexId,
                    AttributeId = attId,
                    Attribute = this.AttributeValues.Where(x => x.AttributeId == attId).FirstOrDefault()?.Attribute,
                    DictionaryValueIds = this.AttributeValues.Where(x => x.AttributeId == attId).Select(x => x.DictionaryValueId.Value).ToList()
                };
                // Copies the definition's data type, which needs Attribute to be non-null.
                filed.DataType = filed.Attribute.DataType;
                this.AttributeValues.Add(filed);
            }
            // Only the snapshotted originals are removed, leaving the new aggregate rows in place.
            foreach (var attToRemove in attrsWithMultipleDictionaryValuesList)
            {
                this.AttributeValues.Remove(attToRemove);
            }

            // Runs after the dictionary pass; the aggregate rows just added have the
            // DictionaryValue data type, so this pass leaves them alone.
            var attrsWithMultipleStringValues =
            this.AttributeValues.Where(x => (x.Attribute.ControlType == AttributeControlType.SingleSelect || x.Attribute.ControlType == AttributeControlType.MultiSelect) && x.DataType == AttributeDataType.String).Select(x => x.AttributeId).Distinct().ToList();

            var attrsWithMultipleStringValuesList = this.AttributeValues.Where(x => (x.Attribute.ControlType == AttributeControlType.SingleSelect || x.Attribute.ControlType == AttributeControlType.MultiSelect) && x.DataType == AttributeDataType.String).ToList();

            foreach (var attId in attrsWithMultipleStringValues)
            {
                var filed = new ConfigurationItemAttributeValue
                {
                    Id = Guid.NewGuid(),
                    DralaDexId = this.DralaDexId,
                    AttributeId = attId,
                    Attribute = this.AttributeValues.Where(x => x.AttributeId == attId).FirstOrDefault()?.Attribute,
                    StringValueList = this.AttributeValues.Where(x => x.AttributeId == attId).Select(x => x.StringValue).ToList()
                };
                filed.DataType = filed.Attribute.DataType;
                this.AttributeValues.Add(filed);
            }
            foreach (var attToRemove in attrsWithMultipleStringValuesList)
            {
                this.AttributeValues.Remove(attToRemove);
            }
        }
    }

    /// <summary>
    /// Logs a Delete: the old side is default, so the removed value is recorded as ValueText and
    /// PreviousValueText stays null; nothing is logged when val is a null reference.
    /// </summary>
    private bool RemoveAttribute<T>(T val, Guid? systemAttributeCode = null, Guid? attributeDefinitionId = null)
    {
        T oldValue = default;
        return this.ChangeAttribute(ref oldValue, val, AttributeChangeType.Delete, systemAttributeCode, attributeDefinitionId);
    }

    /// <summary>
    /// Logs a Create with a null previous side; nothing is logged when val is a null reference.
    /// </summary>
    private bool AddAttribute<T>(T val, Guid? systemAttributeCode = null, Guid? attributeDefinitionId = null)
    {
        T oldValue = default;
        return this.ChangeAttribute(ref oldValue, val, AttributeChangeType.Create, systemAttributeCode, attributeDefinitionId);
    }

    /// <summary>
    /// Through the ref, the caller's variable, such as a property's backing field, receives
    /// newValue when it differs.
    /// </summary>
    private bool UpdateAttribute<T>(ref T oldValue, T newValue, Guid? systemAttributeCode = null, Guid? attributeDefinitionId = null)
    {
        return this.ChangeAttribute(ref oldValue, newValue, AttributeChangeType.Update, systemAttributeCode, attributeDefinitionId);
    }

    /// <summary>
    /// A change is a switch between null and non-null, or values whose Equals returns false; two
    /// nulls or equal values return false and leave everything untouched. On a change it logs both
    /// sides as text with the given code and definition id, assigns newValue through the ref and
    /// returns true. Example: Name "A" to "B" logs Update with previous "A", new "B" and code
    /// CIName.
    /// </summary>
    private bool ChangeAttribute<T>(ref T oldValue, T newValue, AttributeChangeType changeType, Guid? systemAttributeCode = null, Guid? attributeDefinitionId = null)
    {
        if ((oldValue == null && newValue != null) || (oldValue != null && newValue == null) || oldValue?.Equals(newValue) == false)
        {
            var change = new AttributeChange
            {
                SystemAttributeCode = systemAttributeCode,
                AttributeDefinitionId = attributeDefinitionId,
                PreviousValueText = oldValue?.ToString(),
                ValueText = newValue?.ToString(),
                ChangeType = changeType
            };
            this.changes.Add(change);
            // This assignment is what stores the value for the tracked property setters; their
            // backing fields are written nowhere else.
            oldValue = newValue;
            return true;
        }
        return false;
    }
}
