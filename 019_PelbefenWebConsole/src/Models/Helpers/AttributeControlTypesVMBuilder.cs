using Microsoft.Extensions.Localization;
using Pelbefen.Shared;
using Pelbefen.Web.Console.Models.CMDB.AttributeDefinition;

namespace Pelbefen.Web.Console.Models.Helpers
{
    /// <summary>
    /// Maps an attribute data type to the control types that may be used to edit it.
    /// </summary>
    public class AttributeControlTypesVMBuilder : BaseVMBuilder
    {
        public AttributeControlTypesVMBuilder(IStringLocalizer localizer) : base(localizer)
        {
        }

        /// <summary>
        /// Date offers the same text controls as Text. Null and every type not listed, such as
        /// Annex or Location, fall to the Dictionary control only.
        /// </summary>
        public List<ControlTypeVM> Build(AttributeDataType? type)
        {
            return type switch
            {
                AttributeDataType.Bit => new List<ControlTypeVM> {
                    new ControlTypeVM(AttributeControlType.RadioButtons, _localizer),
                    new ControlTypeVM(AttributeControlType.CheckBox, _localizer)
                },
                AttributeDataType.Numeric => new List<ControlTypeVM> {
                    new ControlTypeVM(AttributeControlType.NumberTextBox, _localizer),
                    new ControlTypeVM(AttributeControlType.NumberSearchableDropDown, _localizer),
                    new ControlTypeVM(AttributeControlType.NumberMultiSelectDropDown, _localizer)
                },
                AttributeDataType.Text => new List<ControlTypeVM> {
                    new ControlTypeVM(AttributeControlType.MultiLineText, _localizer),
                    new ControlTypeVM(AttributeControlType.SingleLineText, _localizer),
                    new ControlTypeVM(AttributeControlType.SearchableDropDown, _localizer),
                    new ControlTypeVM(AttributeControlType.MultiSelectDropDown, _localizer)
                },
                AttributeDataType.DateTime => new List<ControlTypeVM> {
                    new ControlTypeVM(AttributeControlType.MultiLineText, _localizer),
                    new ControlTypeVM(AttributeControlType.SingleLineText, _localizer),
                    new ControlTypeVM(AttributeControlType.SearchableDropDown, _localizer),
                    new ControlTypeVM(AttributeControlType.MultiSelectDropDown, _localizer)
                },
                AttributeDataType.Repairing => new List<ControlTypeVM> {
                    new ControlTypeVM(AttributeControlType.RepairingForm, _localizer),
                },
                _ => new List<ControlTypeVM> {
                    new ControlTypeVM(AttributeControlType.Dictionary, _localizer)
                },
            };
        }
    }
}
