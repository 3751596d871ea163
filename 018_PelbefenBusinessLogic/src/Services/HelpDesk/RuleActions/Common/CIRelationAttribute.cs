/*
 * Holds one attribute value for a CI relation. DataType sits beside a set of nullable value
 * fields, and HasValue reports whether any of those fields carries data.
 */
using System;
using System.Collections.Generic;

using Pelbefen.Shared;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions.Common;

public class CIRelationAttribute
{
    public Guid? Id { get; set; }
    public AttributeDataType DataType { get; set; }
    public bool? BitValue { get; set; }
    public DateTime? DateTimeValue { get; set; }
    public float? NumericValue { get; set; }
    public string StringValue { get; set; }
    public List<string> StringValueList { get; set; }
    public Guid? DictionaryValueId { get; set; }
    public List<Guid> DictionaryValueIds { get; set; }
    public Guid? IdValue { get; set; }

    /// <summary>
    /// True when the bit, date, numeric, string, string-list, dictionary or dictionary-list field
    /// is set. Empty strings and empty lists count as unset, and Id, IdValue and DataType are not
    /// checked.
    /// </summary>
    public bool HasValue()
    {
        return (BitValue != null) || (DateTimeValue != null) || (NumericValue != null) || !string.IsNullOrEmpty(StringValue) || (StringValueList != null && StringValueList.Count > 0) || (DictionaryValueId != null) || (DictionaryValueIds != null && DictionaryValueIds.Count > 0);
    }
}
