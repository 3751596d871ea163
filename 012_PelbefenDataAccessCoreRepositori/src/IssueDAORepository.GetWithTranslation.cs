/*
 * Replaces a "#{key}" marker in a string with the text stored for that key and language in the
 * Translations table. If the key or language entry is missing, the bare key is used. Input without
 * a well-formed marker is returned unchanged.
 */
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Shared;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public partial class IssueDAORepository : CRUDDAORepository<Issue, IssueEF>
    {
        #region CRUD in Subclass

        public async Task<string> GetWithTranslationAsync(string input, LanguageCode languageCode)
        {
            var start = input.IndexOf("#{");
            // This is the first "}" anywhere in the input, so a "}" before "#{" makes end <= start
            // and the input comes back untouched.
            var end = input.IndexOf("}");

            if (start == -1 || end == -1 || end <= start)
                return input;

            // For "Hi #{greet}!", start=3 and end=10, giving "#{greet}" and the key "greet".
            var markerContent = input.Substring(start, (end - start) + 1);
            var dbKey = markerContent.Replace("#{", "").Replace("}", "");

            // Load the translation with all entries, then pick the language entry client-side.
            var translation = await _context.Translations
                .Include(x => x.Entries)
                .FirstOrDefaultAsync(x => x.Key == dbKey);

            var text = translation?.Entries?.FirstOrDefault(x => x.LanguageCode == languageCode)?.Text 
                       ?? dbKey;

            // Every occurrence of this same marker is replaced, but a second marker with a
            // different key is left as is.
            return input.Replace(markerContent, text);
        }

        #endregion CRUD in Subclass
    }
}
