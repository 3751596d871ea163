/*
 * Checks that a string, or every entry text of a TranslationInlineVM, is no longer than a fixed
 * limit. The constructor stores the limit in Length, IsValid compares against it, and
 * FormatErrorMessage fills the member name and that limit into the {0} and {1} placeholders.
 */
using System.ComponentModel.DataAnnotations;
using Pelbefen.Web.Console.Models.Settings.Translation;

namespace Pelbefen.Web.Console.Helpers.Validation
{
    /// <summary>
    /// Limits the length of every language entry of a <see cref="TranslationInlineVM"/> (or of a plain string).
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Parameter)]
    public class TranslationMaxLengthAttribute : ValidationAttribute
    {
        public TranslationMaxLengthAttribute(int length) : base("The field {0} must be a text with a maximum length of {1}.")
        {
            this.Length = length;
        }

        public int Length { get; }

        public override string FormatErrorMessage(string name)
        {
            return string.Format(System.Globalization.CultureInfo.CurrentCulture, this.ErrorMessageString, name, this.Length);
        }

        public override bool IsValid(object? value)
        {
            // Null, a TranslationInlineVM with null Entries, and any other type all pass. An entry
            // with null Text counts as length 0, so only over-long text fails. With Length 5,
            // "abcdef" fails and "abcde" passes.
            return value switch
            {
                null => true,
                string text => text.Length <= this.Length,
                TranslationInlineVM translation => translation.Entries == null || translation.Entries.All(x => (x.Text?.Length ?? 0) <= this.Length),
                _ => true,
            };
        }
    }
}
