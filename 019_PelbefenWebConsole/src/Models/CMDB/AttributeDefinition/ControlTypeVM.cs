/*
 * Turns an attribute control type into a localized display name by looking up a fixed English key
 * in the supplied string localizer. For example, MultiSelect uses the key "Multi select".
 */
using Pelbefen.Shared;

namespace Pelbefen.Web.Console.Models.CMDB.AttributeDefinition
{
    public class ControlTypeVM
    {
        /// <summary>
        /// Stays null after the parameterless constructor, and DisplayName then returns an empty
        /// string for every Id.
        /// </summary>
        private Microsoft.Extensions.Localization.IStringLocalizer? _localizer;

        public AttributeControlType Id { get; set; }
        public string DisplayName
        {
            get
            {
                switch (this.Id)
                {
                    // Each case returns an empty string when no localizer is set, and otherwise
                    // returns the localizer's text for its key.
                    case AttributeControlType.SingleLineText: if (_localizer == null) return ""; return _localizer["Single line text"].Value;
                    case AttributeControlType.MultiLineText: if (_localizer == null) return ""; return _localizer["Multi line text"].Value;
                    case AttributeControlType.Date: if (_localizer == null) return ""; return _localizer["Date"].Value;
                    case AttributeControlType.Time: if (_localizer == null) return ""; return _localizer["Time"].Value;
                    case AttributeControlType.DateTime: if (_localizer == null) return ""; return _localizer["Date and time"].Value;
                    case AttributeControlType.SingleSelect: if (_localizer == null) return ""; return _localizer["Single select"].Value;
                    case AttributeControlType.MultiSelect: if (_localizer == null) return ""; return _localizer["Multi select"].Value;
                    case AttributeControlType.RadioButtonGroup: if (_localizer == null) return ""; return _localizer["Radiobutton group"].Value;
                    case AttributeControlType.CheckBoxGroup: if (_localizer == null) return ""; return _localizer["Checkbox group"].Value;
                    case AttributeControlType.Label: if (_localizer == null) return ""; return _localizer["Label"].Value;
                    // Control types without a case here, and any undefined numeric value, show as
                    // an empty name.
                    default:
                        return "";
                }
            }
        }

        public ControlTypeVM()
        {
        }

        /// <summary>
        /// Id keeps the enum's zero value until it is set, so set it afterwards to pick the control
        /// type.
        /// </summary>
        public ControlTypeVM(Microsoft.Extensions.Localization.IStringLocalizer localizer)
        {
            _localizer = localizer;
        }

        public ControlTypeVM(AttributeControlType id, Microsoft.Extensions.Localization.IStringLocalizer localizer)
        {
            Id = id;
            _localizer = localizer;
        }
    }
}
