/*
 * Placeholder helpers for templates: each one checks for the placeholder first and calls the
 * factory only when the placeholder is found. It then replaces every occurrence with that one
 * computed value.
 */
using System;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions.Common
{
    /// <summary>
    /// Placeholder replacement that reads the value only when the text holds the placeholder, so
    /// unused placeholders cost no query. A null value is written as an empty string.
    /// </summary>
    public static class PlaceholderStringExtensions
    {
        /// <summary>
        /// An empty text or an empty placeholder returns the text unchanged, and the factory is not
        /// called.
        /// </summary>
        public static async Task<string> ReplacePlaceholderIfContainsAsync(this string text, string placeholder, Func<Task<string>> valueFactory)
        {
            if (string.IsNullOrEmpty(text) || string.IsNullOrEmpty(placeholder) || !text.Contains(placeholder))
            {
                return text;
            }

            var value = await valueFactory();
            // Every occurrence gets the same value: "{X}-{X}" with the value "a" gives "a-a".
            return text.Replace(placeholder, value ?? string.Empty);
        }

        /// <summary>
        /// Binds item into the factory and passes the call to the overload above, so the same skip
        /// rules apply.
        /// </summary>
        public static Task<string> ReplacePlaceholderIfContainsAsync<T>(this string text, string placeholder, T item, Func<T, Task<string>> valueFactory)
        {
            return text.ReplacePlaceholderIfContainsAsync(placeholder, () => valueFactory(item));
        }

        public static string ReplacePlaceholderIfContains(this string text, string placeholder, Func<string> valueFactory)
        {
            if (string.IsNullOrEmpty(text) || string.IsNullOrEmpty(placeholder) || !text.Contains(placeholder))
            {
                return text;
            }

            return text.Replace(placeholder, valueFactory() ?? string.Empty);
        }

        /// <summary>
        /// Synchronous wrapper that blocks the calling thread on the async factory's result, and
        /// only when the placeholder is present.
        /// </summary>
        public static string ReplacePlaceholderIfContains(this string text, string placeholder, Func<Task<string>> valueFactory)
        {
            return text.ReplacePlaceholderIfContains(placeholder, () => valueFactory().GetAwaiter().GetResult());
        }
    }
}
