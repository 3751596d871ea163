/*
 * Wraps one label and value pair of an issue attribute widget, with nested sub-attributes built
 * recursively from the dto, and turns the value into HTML for display. ValueFormatted_HTML sorts
 * the string into one of four kinds in a fixed order: boolean, then link, then a
 * backslash-containing tree, then plain text. Each kind gets its own markup. The check methods are
 * public, so a view can also test a value's kind directly.
 */
using Microsoft.AspNetCore.Html;
using Pelbefen.Shared;
using Pelbefen.Utilities;
using Pelbefen.Web.DTO.HelpDesk.Issue;
using System.Net;
using System.Text;

namespace Pelbefen.Web.Console.Models.HelpDesk.Issue
{
    public class IssueWidgetAttributeValueVM
    {
        public string? Label { get; set; }
        public string? Value { get; set; }
        public string? ValueDisplayTemplate { get; set; }
        public int OrderIndex { get; set; }
        public List<IssueWidgetAttributeValueVM> SubAttributes { get; set; } = new();
        public AttributeDataType DataType { get; set; }

        /// <summary>
        /// Converts the dto tree recursively; dto.SubAttributes must be non-null at every level
        /// because Select is called on it without a null check. A missing OrderIndex becomes 0.
        /// </summary>
        public IssueWidgetAttributeValueVM(IssueWidgetAttributeValueDto dto)
        {
            Label = dto.Label;
            Value = dto.Value;
            ValueDisplayTemplate = dto.ValueDisplayTemplate;
            OrderIndex = dto.OrderIndex == null ? 0 : dto.OrderIndex.Value;
            DataType = dto.DataType;
            SubAttributes = dto.SubAttributes.Select(x => new IssueWidgetAttributeValueVM(x)).ToList();
        }

        /// <summary>
        /// Upper-cases both sides before comparing with bool's True and False strings, so "true",
        /// "FALSE" and "True" all count, while "yes" or "1" do not.
        /// </summary>
        public bool IsBitValue()
        {
            if (string.IsNullOrEmpty(Value))
                return false;

            if (Value.ToUpper() == bool.TrueString.ToUpper() || Value.ToUpper() == bool.FalseString.ToUpper())
                return true;

            return false;
        }
        public bool IsLink()
        {
            return Value.IsValidUrl();
        }

        /// <summary>
        /// Any backslash marks the value as a tree path, for example Root\Child; a null or empty
        /// value is never a tree.
        /// </summary>
        public bool IsTreeStructure()
        {
            if (string.IsNullOrEmpty(Value))
                return false;

            if (Value.Contains(@"\"))
                return true;

            return false;
        }

        /// <summary>
        /// Order matters: boolean text becomes a symbol before the link and tree checks run, and a
        /// link is tried before the backslash test.
        /// </summary>
        public HtmlString ValueFormatted_HTML
        {
            get
            {
                if (string.IsNullOrEmpty(Value))
                    return HtmlString.Empty;

                // Once IsBitValue is true, one of the two inner checks always matches, so this
                // branch always returns one of two fixed character references.
                if (IsBitValue())
                {
                    if (Value.ToUpper() == bool.TrueString.ToUpper())
                        return new HtmlString("&#10003");

                    if (Value.ToUpper() == bool.FalseString.ToUpper())
                        return new HtmlString("&#10539");
                }
                else if (IsLink())
                {
                    // IsLink can pass while ValidHttpUrl fails; then no branch returns and the
                    // value falls through to the plain encoded text at the end.
                    if (Value.ValidHttpUrl(out Uri? uriResult))
                    {
                        // The absolute URI is HTML-encoded before it goes into both href and
                        // title, so quotes in it cannot close the single-quoted attributes.
                        var encodedUri = WebUtility.HtmlEncode(uriResult?.AbsoluteUri);
                        return new HtmlString($"<a href='{encodedUri}' title='{encodedUri}'>Link</a>");
                    }
                }
                else if (DataType != AttributeDataType.DateTime && IsTreeStructure())
                {
                    List<string> values;
                    if (DataType == AttributeDataType.String)
                    {
                       if(string.IsNullOrWhiteSpace(Value))
                            return new HtmlString(string.Empty);

                        // A String value becomes one tree item per line, with empty lines dropped;
                        // lines A\B and C give two items.
                        values = Value.Split(["\r\n", "\n"], StringSplitOptions.RemoveEmptyEntries).ToList();
                        return HtmlExtensions.GenerateGreyTreeHTML(values, "list-style-type: disc; margin-left: 0; padding-left: 0", "margin-left: 10px; padding-left: 0");
                    }
                    
                    var treeHTML = new StringBuilder();
                    // Other data types are read as groups separated by comma and space, and each
                    // group is split on CRLF into its own tree; the trees are then joined in
                    // order.
                    var listPerson = Value.Split(", ").ToList();
                    foreach (var person in listPerson)
                    {
                        var items = person.Split("\r\n").ToList();
                        treeHTML.Append(HtmlExtensions.GenerateTreeHTML(items, "list-style-type: disc; margin-left: 0; padding-left: 0", "margin-left: 10px; padding-left: 0"));
                    }
                    return new HtmlString(treeHTML.ToString());
                }

                // Encoding first and inserting the break tags afterwards keeps <br /> from being
                // escaped, while everything else in Value is escaped.
                return new HtmlString(WebUtility.HtmlEncode(Value).Replace("\r\n", "<br />"));
            }
        }
    }

}
