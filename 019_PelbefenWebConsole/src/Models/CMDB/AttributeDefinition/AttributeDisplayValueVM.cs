/*
 * Pairs a label with a string value and renders that value as HTML. Boolean text becomes a check
 * mark or a cross. Text containing " \ " path separators becomes a nested tree list built line by
 * line. Any other text is HTML-encoded per line and joined with line breaks.
 */
using Microsoft.AspNetCore.Html;
using Pelbefen.Utilities;

namespace Pelbefen.Web.Console.Models.CMDB.AttributeDefinition
{
    public class AttributeDisplayValueVM
    {
        public string Label { get; set; }
        public string? Value { get; set; }

        public AttributeDisplayValueVM()
        {
        }

        public AttributeDisplayValueVM(string label, string value)
        {
            Label = label;
            Value = value;
        }

        public bool IsBitValue()
        {
            if (string.IsNullOrEmpty(Value)) return false;

            // The comparison ignores case, so "TRUE", "true" and "False" all count as boolean
            // values.
            if (Value.ToUpper() == Boolean.TrueString.ToUpper()
                || Value.ToUpper() == Boolean.FalseString.ToUpper())
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        public bool IsTreeStructure()
        {
            if (string.IsNullOrEmpty(Value)) return false;

            // A tree path is recognized by a backslash with a space on each side, as in "Site \
            // Building".
            if (Value.Contains(" \\ "))
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        public HtmlString ValueFormatted_HTML
        {
            get
            {
                if (string.IsNullOrEmpty(Value)) return HtmlString.Empty;

                // The boolean test comes first, so a value is checked for tree form only if it is
                // not "true" or "false".
                if (IsBitValue())
                {
                    if (Value.ToUpper() == Boolean.TrueString.ToUpper())
                    {
                        return new HtmlString("&#10003"); // check mark 
                    }
                    else if (Value.ToUpper() == Boolean.FalseString.ToUpper())
                    {
                        return new HtmlString("&#10539"); // cross
                    }
                }
                else if (IsTreeStructure())
                {
                    var pathItems = Value.Split("\r\n").ToList();
                    return HtmlExtensions.GenerateTreeHTML(pathItems, styleForUl: "list-style-type: disc; margin-left: 0; padding-left: 0", styleForList: "margin-left: 10px; padding-left: 0");
                }

                // Each line is encoded before the breaks are added, so "a<b\r\nc" renders as
                // "a&lt;b<br />c". Only CRLF splits lines.
                return new HtmlString(string.Join("<br />", Value.Split("\r\n").Select(line => System.Net.WebUtility.HtmlEncode(line))));
            }
        }
    }
}
