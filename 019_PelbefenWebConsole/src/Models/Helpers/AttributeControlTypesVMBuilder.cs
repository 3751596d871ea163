/*
 * Chooses which input controls the attribute form offers for a given attribute data type, each
 * wrapped with the localizer for its display name.
 */
using Microsoft.Extensions.Localization;
using Pelbefen.Shared;
using Pelbefen.Web.Console.Models.CMDB.AttributeDefinition;

namespace Pelbefen.Web.Console.Models.Helpers
{
    public class AttributeControlTypesVMBuilder : BaseVMBuilder
    {
        public AttributeControlTypesVMBuilder(IStringLocalizer localizer) : base(localizer)
        {
        }

        /// <summary>
        /// A new list is built on each call, so callers may change it without affecting other
        /// callers.
        /// </summary>
        public List<ControlTypeVM> Build(AttributeDataType? type)
        {
            // Control lists by data type, in this order: Bit gives radio or checkbox groups.
            // Numeric gives single-line text and single or multi select. String and DateTime add
            // multi-line text ahead of those three. Decimal allows only single-line text. Every
            // other type, and a null type, fall to the default arm and get SingleSelect alone; for
            // example, DictionaryValue yields one entry.
            return type switch
            {
                AttributeDataType.Bit => new List<ControlTypeVM> {
                    new ControlTypeVM(AttributeControlType.RadioButtonGroup, _localizer),
                    new ControlTypeVM(AttributeControlType.CheckBoxGroup, _localizer)
                },
                AttributeDataType.Numeric => new List<ControlTypeVM> {
                    new ControlTypeVM(AttributeControlType.SingleLineText, _localizer),
                    new ControlTypeVM(AttributeControlType.SingleSelect, _localizer),
                    new ControlTypeVM(AttributeControlType.MultiSelect, _localizer)
                },
                AttributeDataType.String => new List<ControlTypeVM> {
                    new ControlTypeVM(AttributeControlType.MultiLineText, _localizer),
                    new ControlTypeVM(AttributeControlType.SingleLineText, _localizer),
                    new ControlTypeVM(AttributeControlType.SingleSelect, _localizer),
                    new ControlTypeVM(AttributeControlType.MultiSelect, _localizer)
                },
                AttributeDataType.DateTime => new List<ControlTypeVM> {
                    new ControlTypeVM(AttributeControlType.MultiLineText, _localizer),
                    new ControlTypeVM(AttributeControlType.SingleLineText, _localizer),
                    new ControlTypeVM(AttributeControlType.SingleSelect, _localizer),
                    new ControlTypeVM(AttributeControlType.MultiSelect, _localizer)
                },
                AttributeDataType.Decimal => new List<ControlTypeVM> {
                    new ControlTypeVM(AttributeControlType.SingleLineText, _localizer),
                },
                _ => new List<ControlTypeVM> {
                    new ControlTypeVM(AttributeControlType.SingleSelect, _localizer)
                },
            };
        }
    }
}
