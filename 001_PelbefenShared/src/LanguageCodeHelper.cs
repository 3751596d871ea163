/*
 * Finds the LanguageCode whose two-letter code equals the input, or returns null.
 */
namespace Pelbefen.Shared
{
    public static class LanguageCodeHelper
    {
        public static LanguageCode? TryCreateFromCultureStringShort(string val)
        {

            foreach (LanguageCode lct in Enum.GetValues(typeof(LanguageCode)))
            {
                // The comparison is exact and case-sensitive, so pl finds nothing.
                if (lct.GetCultureStringShort() == val)
                    return lct;
            }

            return null;
        }
    }
}
