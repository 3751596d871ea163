/*
 * Carries one attribute's value on a form, with a separate slot for each data type, and derives
 * emptiness, display text and JSON from it. DataType decides which slot each method reads.
 * IsValueEmpty tests that slot, GetValueFieldName names it, GetValueToString formats it and ToJson
 * serializes it together with SpecialValue. The AssingValues overloads load the scalar and list
 * slots from stored DTOs, and IsValid compares a date against an operator. The inherited Attribute
 * is dereferenced by IsValueEmpty, by the date and dictionary paths of GetValueToString and by
 * IsValid on a stored date, so it must be set before they run.
 */
using System.Web;
using Newtonsoft.Json;
using Pelbefen.Shared;
using Pelbefen.Web.Console.Services;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition;
using Pelbefen.Web.DTO.HelpDesk.IssueRelationAttributeValue;
using Kendo.Mvc.Extensions;
namespace Pelbefen.Web.Console.Models.CMDB.AttributeDefinition
{
    public class FormAttributeValueVM : FormAttributeNoValidationVM
    {
        /// <summary>
        /// Starts as true, so a new value counts as enabled unless a caller turns it off.
        /// </summary>
        public bool Enabled { get; set; } = true;
        /// <summary>
        /// These three lists start out empty rather than null. DictionaryValueIds is not created
        /// here, and AssingValues can set StringValueList back to null, which is why the readers
        /// below use null-conditional access.
        /// </summary>
        public FormAttributeValueVM()
        {
            StringValueList = new List<string>();
            IdValueList = new List<Guid>();
            IdValueWithAttributesList = new List<ValueWithAttributesVM>();
        }

        string _htmlControlId;
        public string HtmlControlId
        {
            get => _htmlControlId;
            // The id is pushed into ImageUpload only if it already exists. If ImageUpload is
            // assigned after this setter runs, it does not receive the id.
            set
            {
                _htmlControlId = value;
                if (ImageUpload != null)
                    ImageUpload.HtmlControlId = value;
            }
        }

        public Guid? Id { get; set; }
        public AttributeDataType DataType { get; set; }
        public bool? BitValue { get; set; }
        public DateTime? DateTimeValue { get; set; }
        public decimal? DecimalValue { get; set; }
        public double? NumericValue { get; set; }
        public string StringValue { get; set; }
        public string FormattedTextValue { get; set; }
        public List<string> StringValueList { get; set; }
        public Guid? DictionaryValueId { get; set; }
        public List<Guid> DictionaryValueIds { get; set; }
        public Guid? IdValue { get; set; }
        public List<Guid> IdValueList { get; set; }
        public List<ValueWithAttributesVM> IdValueWithAttributesList { get; set; }
        /// <summary>
        /// Included in the JSON that ToJson returns for every data type except an empty Descriptive
        /// value. SetSpecialValue writes to StringValue, not to this property.
        /// </summary>
        public string SpecialValue { get; set; }
        /// <summary>
        /// Nullable flag. IsValueEmpty and ToJson treat only true as set.
        /// </summary>
        public bool? SetInitialValueToCurrentDateTime { get; set; }
        public int AttributeIndex { get; set; }
        public ImageUploadVM ImageUpload { get; set; }
        /// <summary>
        /// These three are left out when the view model itself is serialized with Newtonsoft.
        /// ToJson never emits them because it builds anonymous objects.
        /// </summary>
        [JsonIgnore]
        public FileRepositoryType FileRepositoryType { get; set; }
        [JsonIgnore]
        public FormOpenContextType OpenContext { get; set; }
        [JsonIgnore]
        public bool ReloadFormOnFirstRender { get; set; }

        /// <summary>
        /// Overwrites eight value slots from the DTO. A null DTO sets each of them to null,
        /// including both lists. IdValue, IdValueList and FormattedTextValue are left untouched.
        /// </summary>
        public void AssingValues(AttributeValueDto attrValue)
        {
            DateTimeValue = attrValue?.DateTimeValue;
            BitValue = attrValue?.BitValue;
            DictionaryValueId = attrValue?.DictionaryValueId;
            DictionaryValueIds = attrValue?.DictionaryValueIds;
            NumericValue = attrValue?.NumericValue;
            DecimalValue = attrValue?.DecimalValue;
            StringValue = attrValue?.StringValue;
            StringValueList = attrValue?.StringValueList;
        }

        /// <summary>
        /// Same mapping as the overload above, for the relation DTO, with the same null behaviour.
        /// </summary>
        public void AssingValues(IssueRelationAttributeValueDto attrValue)
        {
            DateTimeValue = attrValue?.DateTimeValue;
            BitValue = attrValue?.BitValue;
            DictionaryValueId = attrValue?.DictionaryValueId;
            DictionaryValueIds = attrValue?.DictionaryValueIds;
            NumericValue = attrValue?.NumericValue;
            DecimalValue = attrValue?.DecimalValue;
            StringValue = attrValue?.StringValue;
            StringValueList = attrValue?.StringValueList;
        }
        public bool IsValueEmpty()
        {
            // For these attachment codes, a DictionaryValue attribute keeps its items in
            // IdValueList, so only that list decides emptiness.
            var isItUploadOrImage = Attribute.SystemAttributeCode == SystemAttributeCode.IssueAttachments ||
                                    Attribute.SystemAttributeCode == SystemAttributeCode.DocumentAttachments ||
                                    Attribute.SystemAttributeCode == SystemAttributeCode.AssetAttachments ||
                                    Attribute.SystemAttributeCode == SystemAttributeCode.CostCenterAttachments;
            switch (DataType)
            {
                case AttributeDataType.Bit:
                    // False and null both count as empty, so an unticked checkbox is empty.
                    return !this.BitValue.GetValueOrDefault();
                case AttributeDataType.DateTime:
                    // A field that takes the current date on open is not empty even without a
                    // stored date. Only a flag set to true counts.
                    return !this.DateTimeValue.HasValue && SetInitialValueToCurrentDateTime != true;
                case AttributeDataType.Numeric:
                    return !this.NumericValue.HasValue;
                case AttributeDataType.Decimal:
                    return !this.DecimalValue.HasValue;
                case AttributeDataType.String:
                    return String.IsNullOrEmpty(this.StringValue);
                case AttributeDataType.FormattedTextValue:
                    return String.IsNullOrEmpty(this.FormattedTextValue);
                case AttributeDataType.DictionaryValue:
                    // Outside the attachment codes, the value is empty only when all four slots
                    // are unset. Example: DictionaryValueId null, IdValue null, IdValueList empty
                    // and DictionaryValueIds null gives true. Any one of them set gives false.
                    return isItUploadOrImage ? (this.IdValueList?.Count ?? 0) <= 0 : 
                        (!this.DictionaryValueId.HasValue && !this.IdValue.HasValue && (this.IdValueList?.Count ?? 0) <= 0 && (this.DictionaryValueIds?.Count ?? 0) <= 0);
                case AttributeDataType.Descriptive:
                    // A non-empty StringValue makes the value non-empty. Otherwise the result
                    // depends on whether StringValueList has items.
                    return String.IsNullOrEmpty(this.StringValue) ? (this.StringValueList?.Count ?? 0) <= 0 : false;
                case AttributeDataType.Reference:
                    return !this.IdValue.HasValue && (this.IdValueList?.Any() != true);
                // Data types without a case are never reported as empty.
                default:
                    return false;
            }
        }

        /// <summary>
        /// Gets value field name
        /// </summary>
        public string GetValueFieldName()
        {
            // Returns the property name of the single-value slot for each type. DictionaryValue
            // maps to DictionaryValueId even when the data sits in DictionaryValueIds, and
            // Descriptive shares StringValue with String. Unknown types give an empty string.
            switch (DataType)
            {
                case AttributeDataType.Bit:
                    return "BitValue";
                case AttributeDataType.DateTime:
                    return "DateTimeValue";
                case AttributeDataType.Numeric:
                    return "NumericValue";
                case AttributeDataType.Decimal:
                    return "DecimalValue";
                case AttributeDataType.String:
                    return "StringValue";
                case AttributeDataType.FormattedTextValue:
                    return "FormattedTextValue";
                case AttributeDataType.DictionaryValue:
                    return "DictionaryValueId";
                case AttributeDataType.Descriptive:
                    return "StringValue";
                case AttributeDataType.Reference:
                    return "IdValue";
                default:
                    return "";
            }
        }
        public string GetValueToString()
        {
            // Returns null for types without a case. For String, HTML entities are decoded, so
            // "&amp;" becomes "&". Descriptive prefers the joined list, such as "a, b", over
            // StringValue. Reference prefers StringValue and otherwise joins the Guids in
            // IdValueList.
            return this.DataType switch
            {
                AttributeDataType.Bit => BitValue?.ToString(),
                AttributeDataType.DateTime => GetDateTimeValString(),
                AttributeDataType.Numeric => NumericValue?.ToString(),
                AttributeDataType.Decimal => DecimalValue?.ToString(),
                AttributeDataType.String => StringValue != null ? HttpUtility.HtmlDecode(StringValue) : null,
                AttributeDataType.Descriptive => StringValueList != null && StringValueList.Count > 0
                    ? String.Join(", ", StringValueList)
                    : StringValue,
                AttributeDataType.DictionaryValue => GetDictValString(),
                AttributeDataType.Reference => !string.IsNullOrEmpty(StringValue) ? StringValue : (IdValueList != null ? String.Join(", ", IdValueList) : null),
                _ => null
            };
            // The format follows the attribute's control type: date and time for DateTime, date
            // only for Date, time only for Time. A missing date or any other control type yields
            // an empty string.
            string? GetDateTimeValString()
            {
                if (!DateTimeValue.HasValue)
                {
                    return "";
                }
                if (Attribute.ControlTypeId == (int)AttributeControlType.DateTime)
                {
                    return DateTimeValue.Value.ToString("dd-MM-yyyy HH:mm");
                }
                else if (Attribute.ControlTypeId == (int)AttributeControlType.Date)
                {
                    return DateTimeValue.Value.ToString("dd-MM-yyyy");
                }
                else if (Attribute.ControlTypeId == (int)AttributeControlType.Time)
                {
                    return DateTimeValue.Value.ToString("HH:mm");
                }

                return "";
            }
            // When the attribute has dictionary definition values, the selected ids are mapped to
            // their text in definition order, and ids not found in the definition are dropped.
            // Without a definition, StringValue is used if set, and otherwise the raw Guids are
            // joined.
            string? GetDictValString()
            {
                var vals = GetDictVal();
                if (Attribute.DictionaryDefinition?.Values != null)
                {
                    var dictValues = Attribute.DictionaryDefinition.Values.Where(x => vals.Contains(x.Id));
                    return String.Join(", ", dictValues.Select(x => x.Value));
                }

                if (!String.IsNullOrEmpty(StringValue))
                {
                    return StringValue;
                }

                return String.Join(", ", vals);
            }
            // Picks the first filled source in this priority order: DictionaryValueIds,
            // DictionaryValueId, IdValue, then IdValueList. If none is filled, it returns a new
            // empty list.
            List<Guid> GetDictVal()
            {
                if (DictionaryValueIds != null && DictionaryValueIds.Count > 0)
                    return DictionaryValueIds;
                if (DictionaryValueId != null)
                    return new() { DictionaryValueId.Value };
                if (IdValue != null)
                    return new() { IdValue.Value };
                if (IdValueList != null && IdValueList.Count > 0)
                    return IdValueList;
                return new();
            }
        }

        /// <summary>
        /// Each case returns as soon as it finds a filled slot. Bit, DateTime, Numeric, Decimal and
        /// String fall through to the final object holding only SpecialValue when their slot is
        /// empty.
        /// </summary>
        public string ToJson()
        {
            switch (this.DataType)
            {
                case AttributeDataType.Bit:
                    if (BitValue != null)
                    {
                        return JsonConvert.SerializeObject(
                            new
                            {
                                BitValue, SpecialValue
                            }
                        );
                    }
                    break;
                case AttributeDataType.DateTime:
                    // The current-date flag is checked first, so when it is true a stored
                    // DateTimeValue is not written.
                    if (SetInitialValueToCurrentDateTime == true)
                    {
                        return JsonConvert.SerializeObject(
                            new
                            {
                                SetInitialValueToCurrentDateTime, SpecialValue
                            }
                        );
                    }
                    if (DateTimeValue.HasValue)
                    {
                        return JsonConvert.SerializeObject(
                            new
                            {
                                DateTimeValue, SpecialValue
                            }
                        );
                    }
                    break;
                case AttributeDataType.Numeric:
                    if (NumericValue.HasValue)
                    {
                        return JsonConvert.SerializeObject(
                            new
                            {
                                NumericValue,
                                SpecialValue
                            }
                        );
                    }
                    break;
                case AttributeDataType.Decimal:
                    if (DecimalValue.HasValue)
                    {
                        return JsonConvert.SerializeObject(
                            new
                            {
                                DecimalValue,
                                SpecialValue
                            }
                        );
                    }
                    break;
                case AttributeDataType.String:
                    if (StringValue.HasValue())
                    {
                        return JsonConvert.SerializeObject(
                            new
                            {
                                StringValue = HttpUtility.HtmlDecode(StringValue),
                                SpecialValue
                            }
                        );
                    }
                    break;
                // This type always returns here, and IdValue is carried alongside the text with or
                // without content.
                case AttributeDataType.FormattedTextValue:
                    if (FormattedTextValue.HasValue())
                    {
                        return JsonConvert.SerializeObject(
                            new
                            {
                                FormattedTextValue = HttpUtility.HtmlDecode(FormattedTextValue),
                                SpecialValue,
                                IdValue
                            }
                        );
                    }
                    else
                    {
                        return JsonConvert.SerializeObject(
                            new
                            {
                                SpecialValue,
                                IdValue
                            }
                        );
                    }
                case AttributeDataType.Descriptive:
                    if (StringValueList?.Count > 0)
                    {
                        return JsonConvert.SerializeObject(
                            new
                            {
                                StringValueList,
                                SpecialValue
                            }
                        );
                    }
                    else if (StringValue.HasValue())
                    {
                        return JsonConvert.SerializeObject(
                            new
                            {
                                StringValue,
                                SpecialValue
                            }
                        );
                    }
                    else
                    {
                        // Unlike the other types, an empty descriptive value gives "{}" with no
                        // SpecialValue member.
                        return JsonConvert.SerializeObject(new { });
                    }
                case AttributeDataType.DictionaryValue:
                    // Checks the slots in the same priority order as GetDictVal and writes only
                    // the first one that is filled.
                    if (DictionaryValueIds?.Count > 0)
                    {
                        return JsonConvert.SerializeObject(new
                        {
                            DictionaryValueIds
                            ,
                            SpecialValue
                        }
                        );
                    }
                    if (DictionaryValueId.HasValue)
                    {
                        return JsonConvert.SerializeObject(new
                        {
                            DictionaryValueId
                            ,
                            SpecialValue
                        }
                        );
                    }
                    if (IdValue.HasValue)
                    {
                        return JsonConvert.SerializeObject(new
                        {
                            IdValue,
                            SpecialValue
                        }
                        );
                    }
                    if (IdValueList?.Count > 0)
                    {
                        return JsonConvert.SerializeObject(new
                        {
                            IdValueList,
                            SpecialValue
                        }
                        );
                    }
                    else
                    {
                        return JsonConvert.SerializeObject(
                            new
                            {
                                SpecialValue
                            }
                        );
                    }
                case AttributeDataType.Reference:
                    // IdValue takes precedence over IdValueList, so only one of them is ever
                    // written.
                    if (IdValue.HasValue)
                    {
                        return JsonConvert.SerializeObject(new
                        {
                            IdValue,
                            SpecialValue
                        }
                        );
                    }
                    if (IdValueList?.Count > 0)
                    {
                        return JsonConvert.SerializeObject(new
                        {
                            IdValueList,
                            SpecialValue
                        }
                        );
                    }
                    else
                    {
                        return JsonConvert.SerializeObject(
                            new
                            {
                                SpecialValue
                            }
                        );
                    }
            }

            return JsonConvert.SerializeObject(
                new
                {
                    SpecialValue
                }
            );
        }

        /// <summary>
        /// A missing DateTimeValue always passes. Otherwise the comparison uses the full timestamp
        /// for DateTime controls, only the date part for Date controls and only the time of day for
        /// any other control type. For example, with a Date control and "&gt;", a stored value at
        /// 10:00 compared with 18:00 on the same day gives false because the dates are equal. An
        /// operator other than the five listed returns true.
        /// </summary>
        public bool IsValid(string _operator, DateTime value)
        {
            if (!DateTimeValue.HasValue)
            {
                return true;
            }
            switch (_operator)
            {
                case ">":
                    return Attribute.ControlTypeId == (int)AttributeControlType.DateTime
                        ? DateTimeValue.GetValueOrDefault() > value
                        : Attribute.ControlTypeId == (int)AttributeControlType.Date
                            ? DateTimeValue.Value.Date > value.Date
                            : DateTimeValue.Value.TimeOfDay > value.TimeOfDay;

                case "<":
                    return Attribute.ControlTypeId == (int)AttributeControlType.DateTime
                        ? DateTimeValue.GetValueOrDefault() < value
                        : Attribute.ControlTypeId == (int)AttributeControlType.Date
                            ? DateTimeValue.Value.Date < value.Date
                            : DateTimeValue.Value.TimeOfDay < value.TimeOfDay;
                case ">=":
                    return Attribute.ControlTypeId == (int)AttributeControlType.DateTime
                        ? DateTimeValue.GetValueOrDefault() >= value
                        : Attribute.ControlTypeId == (int)AttributeControlType.Date
                            ? DateTimeValue.Value.Date >= value.Date
                            : DateTimeValue.Value.TimeOfDay >= value.TimeOfDay;
                case "<=":
                    return Attribute.ControlTypeId == (int)AttributeControlType.DateTime
                        ? DateTimeValue.GetValueOrDefault() <= value
                        : Attribute.ControlTypeId == (int)AttributeControlType.Date
                            ? DateTimeValue.Value.Date <= value.Date
                            : DateTimeValue.Value.TimeOfDay <= value.TimeOfDay;
                case "=":
                    return Attribute.ControlTypeId == (int)AttributeControlType.DateTime
                        ? DateTimeValue.GetValueOrDefault() == value
                        : Attribute.ControlTypeId == (int)AttributeControlType.Date
                            ? DateTimeValue.Value.Date == value.Date
                            : DateTimeValue.Value.TimeOfDay == value.TimeOfDay;
            }
            return true;
        }

        /// <summary>
        /// Passes a null tenant id, while the overload below passes a specific tenant.
        /// </summary>
        public async Task Translate(TranslationService translationService)
        {
            Label = await translationService.Translate(Label, null);
        }

        /// <summary>
        /// Used when Form is loaded on tenant's tickets
        /// </summary>
        public async Task Translate(TranslationService translationService, Guid tenantId)
        {
            Label = await translationService.Translate(Label, tenantId);
        }

        /// <summary>
        /// The special value is stored in StringValue through its ToStringValue form; SpecialValue
        /// itself is not changed.
        /// </summary>
        public void SetSpecialValue(SpecialAttributeValue specialValue)
        {
            StringValue = specialValue.ToStringValue();
        }

        /// <summary>
        /// Set by the caller that opens the form; it is excluded from JSON by the JsonIgnore above.
        /// </summary>
        public enum FormOpenContextType
        {
            Unset = 0,
            SetDefaultValueFormModal = 1
        }
    }
}
