using System.ComponentModel.DataAnnotations;
using Pelbefen.Web.Console.Models.Settings.Translation;

namespace Pelbefen.Web.Console.Helpers.Validation
{
    /// <summary>
    /// Requires a translated text: at least one language entry of a <see cref="TranslationInlineVM"/>
    /// (or a plain string) must hold non-blank text.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Parameter)]
    public class TranslationRequiredAttribute : ValidationAttribute
    {
        public TranslationRequiredAttribute() : base("The {0} field is required.") { }

        public override bool IsValid(object? value)
        {
            return value switch
            {
                null => false,
                string text => !string.IsNullOrWhiteSpace(text),
                TranslationInlineVM translation => translation.Entries != null && translation.Entries.Any(x => !string.IsNullOrWhiteSpace(x.Text)),
                _ => true,
            };
        }
    }
}
