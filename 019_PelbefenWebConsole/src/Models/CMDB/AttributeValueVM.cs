/*
 * Turns an attribute value received as AttributeValueDto into a view model: the constructor copies
 * every typed field, takes the label from the attached attribute definition, and builds Value, a
 * single display string chosen by DataType. The typed fields stay available beside Value for
 * editors that need the raw data. Translate can then be awaited through ITranslatable to replace
 * the label with its translated text.
 */
using Pelbefen.Shared;
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Services;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;


namespace Pelbefen.Web.Console.Models.CMDB
{
    public class AttributeValueVM : ITranslatable
    {
        /// <summary>
        /// Parameterless form for binding or new values; Value starts empty rather than null, while
        /// every typed field keeps its default.
        /// </summary>
        public AttributeValueVM()
        {
            Value = "";
        }
        public AttributeValueVM(AttributeValueDto v)
        {
            Id = v.Id;
            AttributeId = v.AttributeId;
            DataType = v.DataType;

            BitValue = v.BitValue;
            DateTimeValue = v.DateTimeValue;
            DictionaryValueId = v.DictionaryValueId;
            DictionaryValueIds = v.DictionaryValueIds;
            StringValueList = v.StringValueList;

            NumericValue = v.NumericValue;
            DecimalValue = v.DecimalValue;
            StringValue = v.StringValue;
            // Reads v.Attribute, so the DTO must arrive with its attribute definition loaded or
            // this line throws.
            Label = v.Attribute.LabelTranslated;

            // Value is preset to empty, so data types without a case below end up with an empty
            // string.
            Value = "";
            switch (DataType)
            {
                case AttributeDataType.Bit:
                    // A missing bit counts as false, so null shows as "False" and not as blank.
                    Value = BitValue.GetValueOrDefault().ToString();
                    break;
                case AttributeDataType.DateTime:
                    //  Format - what will the user see
                    if (DateTimeValue == null)
                    {
                        Value = string.Empty;
                        break;
                    }
                    // The control type picks how much of the timestamp is shown: day.month.year
                    // for Date, hours:minutes in 24-hour form for Time, and both for any other
                    // control type.
                    switch (v.Attribute.ControlType)
                    {
                        case AttributeControlType.Date:
                            Value = DateTimeValue.GetValueOrDefault().ToString("dd.MM.yyyy");
                            break;
                        case AttributeControlType.Time:
                            Value = DateTimeValue.GetValueOrDefault().ToString("HH:mm");
                            break;
                        default:
                            Value = DateTimeValue.GetValueOrDefault().ToString("dd.MM.yyyy HH:mm");
                            break;
                    }
                    break;
                case AttributeDataType.Numeric:
                    // ToString on an empty nullable gives an empty string, so a missing number
                    // shows as blank.
                    Value = NumericValue.ToString();
                    break;
                case AttributeDataType.Decimal:
                    Value = DecimalValue.ToString();
                    break;
                case AttributeDataType.String:
                    // Unlike the two cases below, a null StringValue leaves Value null here.
                    Value = StringValue;
                    break;
                case AttributeDataType.FormattedTextValue:
                    Value = (StringValue != null ? StringValue : "");
                    break;

                case AttributeDataType.Descriptive:
                    //  ID value - not for the user
                    Value = (StringValue != null ? StringValue : "");
                    break;
            }
        }

        public Guid AttributeId { get; set; }
        public Guid Id { get; set; }
        public AttributeDataType DataType { get; set; }

        public bool? BitValue { get; set; }
        public DateTime? DateTimeValue { get; set; }
        public decimal? DecimalValue { get; set; }
        public double? NumericValue { get; set; }
        public string StringValue { get; set; }
        public List<string> StringValueList { get; set; }
        public Guid? DictionaryValueId { get; set; }
        public List<Guid> DictionaryValueIds { get; set; }
        public string Value { get; set; }
        public string Label { get; set; }
        public async Task Translate(TranslationService translationService)
        {
            var translatedLabel = await translationService.Translate(Label);
            Label = translatedLabel;
        }
    }
}
