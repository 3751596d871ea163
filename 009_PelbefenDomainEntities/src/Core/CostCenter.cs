/*
 * A cost center record with fixed fields (name, number, subnumber, description, attachments) plus
 * a list of flexible attribute value rows. UpdateAttributeValue takes one attribute from a
 * manipulation DTO. If the attribute has a system code, the value goes into a fixed field or the
 * attachment list. Otherwise it goes into rows: one row per attribute for plain controls, or one
 * row per selected value for select controls. MapDictionaryAttributes does the reverse for
 * reading: it folds each select attribute's per-value rows into a single row that carries the
 * whole selection list. GetLastAutoNumer hands out values from a counter kept on the entity.
 */
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Shared;
using Pelbefen.Shared.Reports;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition;

namespace Pelbefen.Domain.Entities.Core;

/// <summary>
/// Represents a CostCenter entity.
/// </summary>
public class CostCenter : BaseModel, INameable, IAttributeModel
{
    /// <summary>
    /// Represents a CostCenter entity.
    /// </summary>
    public CostCenter()
    {
        // AttributeValues is created here because UpdateAttributeValue searches and adds to it
        // without a null check. FileAttachments is not created here, so UpdateAttachments creates
        // it on first use.
        AttributeValues = new List<CostCenterAttributeValue>();
    }

    /// <summary>
    /// Gets or sets the CostCenter name.
    /// </summary>
    public string Name { get; set; }
    /// <summary>
    /// Gets or sets the CostCenter number.
    /// </summary>
    public string Number { get; set; }
    /// <summary>
    /// Gets or sets the CostCenter subnumber.
    /// </summary>
    public string SubNumber { get; set; }

    /// <summary>
    /// Gets or sets the CostCenter description.
    /// </summary>
    public string Description { get; set; }
    /// <summary>
    /// Gets or sets the last autonumber.
    /// </summary>
    public int LastAutoNumber { get; set; }
    /// <summary>
    /// Gets or sets the file attachments.
    /// </summary>
    public List<FileResource> FileAttachments { get; set; }
    /// <summary>
    /// Gets or sets the attribute values.
    /// </summary>
    public List<CostCenterAttributeValue> AttributeValues { get; set; }
    /// <summary>
    /// Gets or sets the cost center relation cost center.
    /// </summary>
    public List<CostCenterRelation> CostCenterRelationCostCenter { get; set; }

    /// <summary>
    /// Performs UpdateAttributeValue.
    /// </summary>
    /// <param name="attributeDefeinition">The attribute defeinition.</param>
    /// <param name="a">The attribute value to apply.</param>
    public void UpdateAttributeValue(Entities.CMDB.Attributes.AttributeDefinition attributeDefeinition, AttributeValueForManipulationDto a)
    {
        // Attributes with a system code write into the fixed properties and return at once, so
        // they never produce a CostCenterAttributeValue row.
        if (attributeDefeinition.SystemAttributeCode == SystemAttributeCode.CostCenterName)
        {
            Name = a.StringValue;
            return;
        }
        if (attributeDefeinition.SystemAttributeCode == SystemAttributeCode.CostCenterNumber)
        {
            Number = a.StringValue;
            return;
        }
        if (attributeDefeinition.SystemAttributeCode == SystemAttributeCode.CostCenterSubNumber)
        {
            SubNumber = a.StringValue;
            return;
        }
        if (attributeDefeinition.SystemAttributeCode == SystemAttributeCode.CostCenterDescription)
        {
            Description = a.StringValue;
            return;
        }
        if (attributeDefeinition.SystemAttributeCode == SystemAttributeCode.CostCenterAttachments)
        {
            UpdateAttachments(a.IdValueList);
            return;
        }
        // A control that is neither single nor multi select keeps at most one row per attribute.
        // An existing row is updated in place, and a missing one is created with a new Id.
        if (attributeDefeinition.ControlType != AttributeControlType.SingleSelect && attributeDefeinition.ControlType != AttributeControlType.MultiSelect)
        {
            CostCenterAttributeValue value = AttributeValues.FirstOrDefault(c => c.AttributeId == a.AttributeId);
            if (value == null)
            {
                value = new CostCenterAttributeValue();
                value.Id = Guid.NewGuid();
                // New rows take the owner's DralaDexId, so they stay in the same partition as
                // the cost center.
                value.DralaDexId = DralaDexId;
            }
            // Every value slot is copied from the DTO, so slots the DTO leaves empty overwrite
            // whatever the row held before.
            value.BitValue = a.BitValue;
            value.AttributeId = a.AttributeId;
            value.DataType = (AttributeDataType)a.DataType;
            value.BitValue = a.BitValue;
            value.DateTimeValue = a.DateTimeValue;
            value.DictionaryValueId = a.DictionaryValueId;
            value.NumericValue = a.NumericValue;
            value.StringValue = a.StringValue;
            value.DecimalValue = a.DecimalValue;
            // This is true only for a newly created row, because a found row is already in the
            // list.
            if (!AttributeValues.Any(c => c.AttributeId == a.AttributeId))
            {
                AttributeValues.Add(value);
            }
        }
        else if (attributeDefeinition.DataType == AttributeDataType.DictionaryValue)
        {

            // The rows to delete are collected before any row is added, so rows created in the
            // loop below can't be removed. For example, with stored values {A, B} and selected {B,
            // C}: A is marked, B is kept, C is added, and then A is removed.
            List<CostCenterAttributeValue> dictionaryRemoved = AttributeValues.Where(c => c.AttributeId == a.AttributeId && !a.DictionaryValueIds.Any(y => y == c.DictionaryValueId)).ToList();
            foreach (Guid id in a.DictionaryValueIds)
            {
                // If the selection holds the same id twice, the second pass finds the row the
                // first pass added, so no duplicate row is created.
                CostCenterAttributeValue value2 = AttributeValues.FirstOrDefault(c => c.AttributeId == a.AttributeId && c.DictionaryValueId == id);
                if (value2 == null)
                {
                    value2 = new CostCenterAttributeValue();
                    value2.Id = Guid.NewGuid();
                    value2.DralaDexId = DralaDexId;
                }
                value2.AttributeId = a.AttributeId;
                value2.DataType = (AttributeDataType)a.DataType;
                value2.DictionaryValueId = id;
                if (!AttributeValues.Any(c => c.AttributeId == a.AttributeId && c.DictionaryValueId == id))
                {
                    AttributeValues.Add(value2);
                }
            }
            foreach (CostCenterAttributeValue item5 in dictionaryRemoved)
            {
                AttributeValues.Remove(item5);
            }
        }
        else if (attributeDefeinition.DataType == AttributeDataType.String)
        {
            // This works the same way as the dictionary branch, but it matches on StringValue.
            // Under a select control, data types other than DictionaryValue and String fall
            // through both branches and leave the rows unchanged.
            List<CostCenterAttributeValue> textRemoved = AttributeValues.Where(c => c.AttributeId == a.AttributeId && !a.StringValueList.Any(y => y == c.StringValue)).ToList();
            foreach (string val in a.StringValueList)
            {
                CostCenterAttributeValue value3 = AttributeValues.FirstOrDefault(c => c.AttributeId == a.AttributeId && c.StringValue == val);
                if (value3 == null)
                {
                    value3 = new CostCenterAttributeValue();
                    value3.Id = Guid.NewGuid();
                    value3.DralaDexId = DralaDexId;
                }
                value3.AttributeId = a.AttributeId;
                value3.DataType = (AttributeDataType)a.DataType;
                value3.StringValue = val;
                if (!AttributeValues.Any(c => c.AttributeId == a.AttributeId && c.StringValue == val))
                {
                    AttributeValues.Add(value3);
                }
            }
            foreach (CostCenterAttributeValue item6 in textRemoved)
            {
                AttributeValues.Remove(item6);
            }
        }
    }

    /// <summary>
    /// Gets the last auto numer.
    /// </summary>
    public int GetLastAutoNumer()
    {
        // The post-increment returns the current value and then raises it. A counter at 5 returns
        // 5 and is left at 6, so a new entity hands out 0 first.
        return LastAutoNumber++;
    }

    /// <summary>
    /// Updates the attachments.
    /// </summary>
    /// <param name="attachmentIds">The attachment ids.</param>
    public void UpdateAttachments(IEnumerable<Guid> attachmentIds)
    {
        FileAttachments ??= new List<FileResource>();

        // Both lists are computed before the collection changes. Existing {1, 2} with ids {2, 3}
        // gives toAdd [3] and toRemove [1]. attachmentIds must not be null, because
        // Enumerable.Where throws on a null source.
        List<Guid> toAdd = attachmentIds.Where(i => !FileAttachments.Any(d => d.Id == i)).ToList();
        List<FileResource> toRemove = FileAttachments.Where(d => !attachmentIds.Any(i => d.Id == i)).ToList();

        foreach (Guid item in toAdd)
        {
            // Only the Id is set on the new FileResource.
            FileAttachments.Add(new FileResource { Id = item });
        }

        foreach (FileResource item in toRemove)
        {
            FileAttachments.Remove(item);
        }
    }

    /// <summary>
    /// Maps the dictionary attributes.
    /// </summary>
    public void MapDictionaryAttributes()
    {
        // Each row must have its Attribute loaded, because the filters dereference x.Attribute.
        // Each dictionary row must also have a DictionaryValueId, because .Value is read for every
        // row of the attribute.
        if (AttributeValues != null)
        {
            List<Guid> dictionaryAttributeIds = AttributeValues
                .Where(x => (x.Attribute.ControlType == AttributeControlType.MultiSelect ||
                            x.Attribute.ControlType == AttributeControlType.SingleSelect)
                            && x.DataType == AttributeDataType.DictionaryValue)
                .Select(x => x.AttributeId)
                .Distinct()
                .ToList();

            // These originals are captured before the aggregate rows are added, so the removal
            // loop deletes only the per-value rows. For example, rows v1 and v2 for attribute X
            // become one row with DictionaryValueIds [v1, v2].
            List<CostCenterAttributeValue> dictionaryResult = AttributeValues
                .Where(x => (x.Attribute.ControlType == AttributeControlType.MultiSelect ||
                            x.Attribute.ControlType == AttributeControlType.SingleSelect)
                            && x.DataType == AttributeDataType.DictionaryValue)
                .ToList();

            foreach (Guid attId in dictionaryAttributeIds)
            {
                CostCenterAttributeValue attValue = new CostCenterAttributeValue()
                {
                    Id = Guid.NewGuid(),
                    DralaDexId = DralaDexId,
                    AttributeId = attId,
                    Attribute = AttributeValues.Where(x => x.AttributeId == attId)?.FirstOrDefault()?.Attribute,
                    DictionaryValueIds = AttributeValues
                        .Where(x => x.AttributeId == attId)
                        .Select(x => x.DictionaryValueId.Value).ToList(),
                };
                // The aggregate takes its DataType from the attribute definition rather than from
                // the rows it replaces.
                attValue.DataType = attValue.Attribute.DataType;
                AttributeValues.Add(attValue);
            }

            foreach (CostCenterAttributeValue item in dictionaryResult)
            {
                AttributeValues.Remove(item);
            }

            // This query runs after the dictionary pass, and it selects only rows whose DataType
            // is String.
            List<Guid> textAttributeIds = AttributeValues
                .Where(x => (x.Attribute.ControlType == AttributeControlType.MultiSelect ||
                            x.Attribute.ControlType == AttributeControlType.SingleSelect)
                            && x.DataType == AttributeDataType.String)
                .Select(x => x.AttributeId)
                .Distinct()
                .ToList();

            List<CostCenterAttributeValue> textResult = AttributeValues
                .Where(x => (x.Attribute.ControlType == AttributeControlType.MultiSelect ||
                            x.Attribute.ControlType == AttributeControlType.SingleSelect)
                            && x.DataType == AttributeDataType.String)
                .ToList();

            // Each string attribute becomes one row whose StringValueList holds every stored
            // StringValue for that attribute, in list order.
            foreach (Guid attId in textAttributeIds)
            {
                CostCenterAttributeValue attValue = new CostCenterAttributeValue()
                {
                    Id = Guid.NewGuid(),
                    DralaDexId = DralaDexId,
                    AttributeId = attId,
                    Attribute = AttributeValues.Where(x => x.AttributeId == attId)?.FirstOrDefault()?.Attribute,
                    StringValueList = AttributeValues
                        .Where(x => x.AttributeId == attId)
                        .Select(x => x.StringValue).ToList(),
                };
                attValue.DataType = attValue.Attribute.DataType;
                AttributeValues.Add(attValue);
            }

            foreach (CostCenterAttributeValue item in textResult)
            {
                AttributeValues.Remove(item);
            }
        }
    }


    /// <summary>
    /// Gets the name.
    /// </summary>
    /// <param name="languageCode">The language code.</param>
    public string GetName(LanguageCode languageCode)
    {
        // The language code is not used, and the display name is the cost center Number, not Name.
        return Number;
    }
}
/// <summary>
/// Represents a CostCenterAttributeValue entity.
/// </summary>
public class CostCenterAttributeValue : AttributeValue<CostCenter>
{
    /// <summary>
    /// Represents a CostCenterAttributeValue entity.
    /// </summary>
    public CostCenterAttributeValue() { }

}
