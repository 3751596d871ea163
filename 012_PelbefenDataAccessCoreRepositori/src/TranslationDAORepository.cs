/*
 * Reads and removes translations, each a key with per-language entries, on top of the shared CRUD
 * repository. Most reads pass a prefiltered query and a DataQuery to the base GetAllAsync. The
 * GetAllAsync override taking only a DataQuery first registers filter and sort providers for the
 * computed grid columns, the per-language texts and the key's context, and applies them to the
 * DataQuery's DataSourceRequest. Key lookups in ExistsKey, CountStartingWithKey and RemoveWithKey
 * compare upper-cased keys. RemoveWithKey only marks rows for deletion and saves nothing.
 */
using AutoMapper;
using LinqKit;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.DataAccess.Entities.Models.Translations;
using Pelbefen.Domain.Entities.Translations;
using Pelbefen.Shared;
using Pelbefen.Utilities.DataQueries;

namespace Pelbefen.DataAccess.Core.Repositories;

public class TranslationDAORepository : CRUDDAORepository<Translation, TranslationEF>
{
    public TranslationDAORepository(EntityContext context, IMapper mapper) : base(context, mapper) { }

    protected override DbSet<TranslationEF> GetEntityRepository()
    {
        return _context.Translations;
    }

    public async Task<Translation> GetAsync(DataQuery dataQuery, Guid? id)
    {
        // Includes the entries, narrows to the one id, runs the base GetAllAsync with the
        // DataQuery and returns the first item, or null when nothing matches or Data is null.
        var result = (await GetAllAsync(GetEntityRepository().Include(x => x.Entries).Where(x => x.Id == id), dataQuery)).Data?.FirstOrDefault();
        return result;
    }

    public virtual Task<Helpers.DataAccessResult<Translation>> GetAllAsync(DataQuery dataQuery, string key)
    {
        return GetAllAsync(GetEntityRepository().Where(x => x.Key == key), dataQuery);
    }

    public virtual Task<Helpers.DataAccessResult<Translation>> GetAllAsync(DataQuery dataQuery, List<string> keys)
    {
        // Keeps rows whose key is in keys; an empty list matches no rows.
        return GetAllAsync(GetEntityRepository().Where(x => keys.Contains(x.Key)), dataQuery);
    }

    public virtual Task<Helpers.DataAccessResult<Translation>> GetAllAsync(DataQuery dataQuery, LanguageCode languageCode, List<string> keys = null)
    {
        // A null keys list applies no key filter, so every translation goes to the base query.
        if (keys == null)
            return GetAllAsync(GetEntityRepository(), dataQuery);
        else
            return GetAllAsync(GetEntityRepository().Where(x => keys.Contains(x.Key)), dataQuery);
    }

    public async Task<bool> ExistsKey(string key)
    {
        // Both sides are upper-cased, so "abc" and "ABC" count as the same key.
        return await _context.Translations.Where(c => c.Key.ToUpper() == key.ToUpper()).AnyAsync();
    }

    public Task<int> CountStartingWithKey(string key)
    {
        // Counts keys that begin with key in any letter case; for example, "menu" counts both
        // "MENU_SAVE" and "Menu_Open".
        return _context.Translations.Where(c => c.Key.ToUpper().StartsWith(key.ToUpper())).CountAsync();
    }

    public async Task RemoveWithKey(string key)
    {
        // A null, empty or whitespace key returns without touching the context.
        if (string.IsNullOrWhiteSpace(key)) { return; }

        // Entries are loaded with the translation so they can be removed with it; only the first
        // key match is removed.
        var forRemove = await _context.Translations
            .Include(x => x.Entries)
            .Where(c => c.Key.ToUpper() == key.ToUpper()).FirstOrDefaultAsync();

        if (forRemove != null)
        {
            _context.Translations.Remove(forRemove);

            // Each entry is marked for deletion next to its parent; the removal reaches the
            // database only when the caller saves the context.
            foreach (var entry in forRemove.Entries)
            {
                _context.TranslationEntry.Remove(entry);
            }
        }
    }

    public override Task<Helpers.DataAccessResult<Translation>> GetAllAsync(DataQuery dataQuery)
    {
        // Entries come included and ordered by LanguageCode.
        var query = _context.Translations.Include(x => x.Entries.OrderBy(t => t.LanguageCode));

        // BuildAndApply works on dataQuery.DataSourceRequest, and that same dataQuery goes to the
        // base GetAllAsync below, so the providers must be applied before that call.
        new Helpers.DataFilterBuilder<TranslationEF>()
            .AddFilterProvider(x =>
            {
                // The filter value is upper-cased, with null becoming "", so matching ignores
                // case; an empty value matches every row that has an entry in the chosen language.
                var value = (x.Value?.ToString() ?? "").ToString().ToUpper();
                if (x.Member == "TranslationPl") return y => y.Entries.Any(e => e.LanguageCode == LanguageCode.PL_PL && e.Text.ToUpper().Contains(value));
                else if (x.Member == "TranslationEn") return y => y.Entries.Any(e => e.LanguageCode == LanguageCode.EN_US && e.Text.ToUpper().Contains(value));
                else if (x.Member == "TranslationDe") return y => y.Entries.Any(e => e.LanguageCode == LanguageCode.DE_DE && e.Text.ToUpper().Contains(value));
                else if (x.Member == "TranslationEs") return y => y.Entries.Any(e => e.LanguageCode == LanguageCode.ES_ES && e.Text.ToUpper().Contains(value));
                else if (x.Member == "TranslationFr") return y => y.Entries.Any(e => e.LanguageCode == LanguageCode.FR_FR && e.Text.ToUpper().Contains(value));
                else if (x.Member == "TranslationVi") return y => y.Entries.Any(e => e.LanguageCode == LanguageCode.VI_VN && e.Text.ToUpper().Contains(value));
                else if (x.Member == "TranslationNl") return y => y.Entries.Any(e => e.LanguageCode == LanguageCode.NL_NL && e.Text.ToUpper().Contains(value));
                // The context is the key's part before its first "_" ("-" when there is none).
                else if (x.Member == "ContextDisplay") return y => (y.Key.IndexOf("_") > 0 ? y.Key.Substring(0, y.Key.IndexOf("_")) : "-").ToUpper().Contains(value);
                // Members other than the translation and context columns get no filter from this
                // provider.
                return null;
            })
            .AddSortProvider(x =>
            {
                // Sorts by the text of the row's entry in the chosen language; a row with no such
                // entry has no text to sort by.
                if (x.Member == "TranslationPl") return y => y.Entries.FirstOrDefault(e => e.LanguageCode == LanguageCode.PL_PL).Text;
                else if (x.Member == "TranslationEn") return y => y.Entries.FirstOrDefault(e => e.LanguageCode == LanguageCode.EN_US).Text;
                else if (x.Member == "TranslationDe") return y => y.Entries.FirstOrDefault(e => e.LanguageCode == LanguageCode.DE_DE).Text;
                else if (x.Member == "TranslationEs") return y => y.Entries.FirstOrDefault(e => e.LanguageCode == LanguageCode.ES_ES).Text;
                else if (x.Member == "TranslationFr") return y => y.Entries.FirstOrDefault(e => e.LanguageCode == LanguageCode.FR_FR).Text;
                else if (x.Member == "TranslationVi") return y => y.Entries.FirstOrDefault(e => e.LanguageCode == LanguageCode.VI_VN).Text;
                else if (x.Member == "TranslationNl") return y => y.Entries.FirstOrDefault(e => e.LanguageCode == LanguageCode.NL_NL).Text;
                else if (x.Member == "ContextDisplay") return y => y.Key.IndexOf("_") > 0 ? y.Key.Substring(0, y.Key.IndexOf("_")) : "-";
                // Members other than the translation and context columns get no sort from this
                // provider.
                return null;
            })
            .BuildAndApply(dataQuery.DataSourceRequest);


        // Calls the base overload that takes a query, not this override, with the included query
        // built above.
        return base.GetAllAsync(query, dataQuery);
    }
}
