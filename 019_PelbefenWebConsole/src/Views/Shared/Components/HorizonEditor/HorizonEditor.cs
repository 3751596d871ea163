/*
 * Model handed to the HorizonEditor view component that describes one editor: its target input,
 * initial value, language, theme and options.
 */
using System.Collections.Generic;

namespace Pelbefen.Web.Console.Views.Shared.Components.HorizonEditor
{
    public class HorizonEditor
    {
        /// <summary>
        /// Defaults to 500px high with an empty completion list, so the view gets no null items
        /// unless a caller sets them.
        /// </summary>
        public string Height { get; set; } = "500px";
        public IEnumerable<string> CompletionItems { get; set; } = [];

        public HorizonEditor(string inputId, string value, string language, string theme)
        {
            InputId = inputId;
            Value = value;
            Language = language;
            Theme = theme;
        }

        public string InputId { get; set; }
        public string Value { get; set; }
        public string Language { get; set; }
        public string Theme { get; set; }
        public bool SingleLine { get; set; }
        public bool ReadOnly { get; set; }
        public string CompletionProvider { get; set; }
    }
}
