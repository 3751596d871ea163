/*
 * Grid column for nullable booleans, shown as a foreign-key style drop-down of three localized
 * choices, with its filter menu cut down to a single equality operator. The option values come
 * from bool.GetHashCode, which is 1 for true and 0 for false, plus -1 for none, so the column's
 * values are "1", "0" and "-1".
 */
using Kendo.Mvc.UI.Fluent;
using Microsoft.AspNetCore.Mvc.Localization;
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.Extensions.Localization;

namespace Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid.Infrastructure.GridColumns
{
    /// <summary>
    /// Rendering Grid Column of Nullable Bool Type (Yes - No - None).
    /// </summary>
    public class GridNullableBoolColumn : GridForeignColumn ,IGridCustomFilterOperators
    {
        /// <summary>
        /// Cosntructor.
        /// </summary>
        /// <param name="name"> Mapping Property Name.</param>
        /// <param name="localizer"><see cref="IStringLocalizer"/>.</param>
        public GridNullableBoolColumn(string name, IStringLocalizer localizer) :
            base(name, new SelectList(
                    new[]
                        {
                            new SelectListItem(localizer[bool.TrueString], true.GetHashCode().ToString()),
                            new SelectListItem(localizer[bool.FalseString], false.GetHashCode().ToString()),
                            new SelectListItem(localizer["BoolValueNone"],(-1).ToString())
                        },
                    "Value",
                    "Text")
                )
        { }

        /// <summary>
        /// Custom filter operators can be applied.
        /// </summary>
        public void ApplyCustomFilters(IGridReport report, FilterableOperatorsBuilder builder,
            IHtmlLocalizer localizer)
        {
            // Clears the built-in operators for string, date, enum and number fields and adds only
            // equality, labelled with the localized "Is equal to", so whichever type the column
            // binds to offers just that one choice.
            builder.ForString(x => { x.Clear().IsEqualTo(localizer["Is equal to"].Value); })
                .ForDate(x => { x.Clear().IsEqualTo(localizer["Is equal to"].Value); })
                .ForEnums(x => { x.Clear().IsEqualTo(localizer["Is equal to"].Value); })
                .ForNumber(x => { x.Clear().IsEqualTo(localizer["Is equal to"].Value); });
        }
    }
}
