/*
 * Maps an attribute data type to a localized display name by looking up a fixed English key in a
 * string localizer. AttributeDefinitionVM.DataTypeDisplayName creates one of these to show its
 * data type. If there is no localizer, or the type has no case, the name is an empty string.
 */
using Microsoft.Extensions.Localization;
using Pelbefen.Shared;

namespace Pelbefen.Web.Console.Models.CMDB.AttributeDefinition
{
    public class DataTypeVM
    {
        /// <summary>
        /// Only the two constructors that take a localizer set this. The parameterless constructor
        /// leaves it null.
        /// </summary>
        private IStringLocalizer? _localizer;

        public AttributeDataType Id { get; set; }
        public string DisplayName 
        { 
            get
            {
                switch(this.Id)
                {
                    // Each case repeats the null-localizer check before the lookup, so every
                    // listed type returns an empty string when no localizer is set.
                    case AttributeDataType.Bit:
                        if (_localizer == null) return ""; 
                        return _localizer["Boolean value"].Value;
                    // Uses the key "Date and time", the same key ControlTypeVM uses for its
                    // DateTime control, so both show the same translated text.
                    case AttributeDataType.DateTime:
                        if (_localizer == null) return "";
                        return _localizer["Date and time"].Value; 
                    case AttributeDataType.Numeric:
                        if (_localizer == null) return "";
                        return _localizer["Numeric value"].Value;
                    case AttributeDataType.Decimal:
                        if (_localizer == null) return "";
                        return _localizer["Decimal value"].Value;
                    case AttributeDataType.String:
                        if (_localizer == null) return "";
                        return _localizer["Text"].Value;
                    case AttributeDataType.DictionaryReference:
                        if (_localizer == null) return "";
                        return _localizer["Dictionary reference"].Value;
                    case AttributeDataType.DictionaryValue:
                        if (_localizer == null) return "";
                        return _localizer["Dictionary value"].Value;
                    case AttributeDataType.Descriptive:
                        if (_localizer == null) return "";
                        return _localizer["Descriptive"].Value;
                    case AttributeDataType.FormPlaceholderCIRelationType:
                        if (_localizer == null) return "";
                        return _localizer["Form placeholder for CI relation type"].Value;
                    case AttributeDataType.FormPlaceholderCITypeAndRelationType:
                        if (_localizer == null) return "";
                        return _localizer["Form placeholder for CI type and relation type"].Value;
                    case AttributeDataType.FormPlaceholderCIAndRelationType:
                        if (_localizer == null) return "";
                        return _localizer["Form placeholder for CI and relation type"].Value;
                    case AttributeDataType.CIRelationMapper:
                        if (_localizer == null) return "";
                        return _localizer["CI relationship mapping"].Value;
                    // Data types without a case, and undefined numeric values, get an empty name.
                    default:
                        return "";
                }
            } 
        }

        public DataTypeVM()
        {
        }

        /// <summary>
        /// Id keeps the enum's zero value until it is set.
        /// </summary>
        public DataTypeVM(IStringLocalizer localizer)
        {
            _localizer = localizer;
        }

        public DataTypeVM(AttributeDataType id, IStringLocalizer localizer)
        {
            Id = id;
            _localizer = localizer;
        }
    }
}
