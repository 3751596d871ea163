/*
 * Filter item shown as a drop-down whose choices come either from a fixed SelectList or from a
 * controller action; the item type is always string.
 */
using Microsoft.AspNetCore.Mvc.Rendering;

namespace Pelbefen.Web.Console.Views.Shared.Components.HorizonFilter.FilterItems
{
    public class FilterDropDownItem : FilterItem
    {
        /// <summary>
        /// Contains the available Values in the drop down.
        /// </summary>
        public SelectList AvalaibleValues { get; private set; }

        public FilterDropDownItem(string name, string label, SelectList avalaibleValues)
            : base(name, label, type: "string")
        {
            // Fixed choices are set here, so Action and Controller stay null.
            AvalaibleValues = avalaibleValues;
        }

        /// <param name="action">Action which provides Values of the drop down.</param>
        /// <param name="controller">Controller of the drop down.</param>
        public FilterDropDownItem(string name, string label, string action, string controller)
            : base(name, label, type: "string")
        {
            // Choices are fetched from this action, so AvalaibleValues stays null.
            Action = action;
            Controller = controller;
        }

        /// <summary>
        /// Action Path which provides Values of the drop down.
        /// </summary>
        public string Action { get; private set; }

        /// <summary>Controller of the drop down.</summary>
        public string Controller { get; private set; }

        /// <summary>
        /// Default Value of the Drop Down.
        /// </summary>
        public object DefaultValue { get; private set; }

        /// <summary>
        /// Default Value of the Drop Down.
        /// </summary>
        /// <param name="value">Default Value.</param>
        /// <returns>Itself.</returns>
        public FilterDropDownItem DefaultValued(object value)
        {
            // Returns the same item so the call can be chained after construction.
            DefaultValue = value;

            return this;
        }
    }
}
