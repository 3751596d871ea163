/*
 * Resolves #{key} translation markers in text against the translation repository, builds label
 * keys for attribute definitions, and adds or updates translations with their per-language
 * entries. The marker methods handle only the first marker found and replace every occurrence of
 * it in the input. The two save methods share one rule set: an existing record is merged so that
 * stored languages missing from the incoming entries are kept, while a new record gets a fresh id
 * and a key made unique by a numeric suffix. Neither save method calls CommitAsync.
 */
using AutoMapper;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Entities.Models.Translations;
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.Translations;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.Settings.Translation;

namespace Pelbefen.BusinessLogic.Services.Settings;

public class TranslationService
{
    private readonly DAOContext context;
    private readonly IMapper mapper;

    public TranslationService(DAOContext context, IMapper mapper)
    {
        this.context = context;
        this.mapper = mapper;
    }

    /// <summary>
    /// Distinct translations based on the input string with markers.
    /// </summary>
    public async Task<List<string>> DistinctTranslations(string input)
    {
        // Only the first "#{" and the first "}" anywhere in the input are used. So "a} #{b}" has
        // the brace before the opener and comes back unchanged, and a second marker is left as it
        // is.
        int startIndex = input.IndexOf("#{");
        int endIndex = input.IndexOf("}");

        if (startIndex == -1 || endIndex == -1 || endIndex <= startIndex)
        {
            return new(1) { input };
        }

        // For "Hi #{greet}!" the marker is "#{greet}" and the lookup key is "greet".
        string marker = input.Substring(startIndex, endIndex - startIndex + 1);
        string markerContent = marker.Replace("#{", "").Replace("}", "");

        // The lookup takes the first translation returned for the key. The result has one output
        // string per stored entry, in the order the entries come back.
        var result = (await context.TranslationRepository.GetAllAsync(new DataQuery().AddWith("Entries"), key: markerContent)).Data?.FirstOrDefault();

        // Returns one string per language entry; an entry with no text falls back to the bare key.
        // A key with no stored translation yields a single-item list with the bare key.
        return result?.Entries?.ConvertAll(x => input.Replace(marker, x.Text ?? markerContent))
            ?? new List<string> { input.Replace(marker, markerContent) };
    }

    /// <summary>
    /// Translate the input string based on the given language.
    /// </summary>
    public async Task<string> TranslateAsync(string input, LanguageCode languageCode)
    {
        int startIndex = input.IndexOf("#{");
        int endIndex = input.IndexOf("}");

        if (startIndex == -1 || endIndex == -1 || endIndex <= startIndex)
        {
            return input;
        }

        string marker = input.Substring(startIndex, endIndex - startIndex + 1);
        string markerContent = marker.Replace("#{", "").Replace("}", "");

        // Falls back to the bare key when the key is unknown, has no entries, or has no entry or
        // text for languageCode. In that case "Hi #{greet}!" becomes "Hi greet!".
        var result = (await context.TranslationRepository.GetAllAsync(new DataQuery().AddWith("Entries"), key: markerContent)).Data?.FirstOrDefault()?.Entries?.FirstOrDefault(x => x.LanguageCode == languageCode)?.Text ?? markerContent;

        return input.Replace(marker, result);
    }

    /// <summary>
    /// Gets the translation label key for a known attribute definition,
    /// such as "AttributeDefinition_Issue_name_Label".
    /// </summary>
    public static string GetAttributeDefinitionLabelKey(int module, int businessObject, string name)
    {
        // Any int is accepted by these casts; only the listed module and object pairs get a
        // prefix.
        var mhModule = (MHModule)module;
        var bt = (BusinessObjectType)businessObject;

        string prefix = mhModule switch
        {
            MHModule.HelpDesk when bt == BusinessObjectType.Issue => "Issue",
            MHModule.CMDB when bt == BusinessObjectType.Asset => "Asset",
            MHModule.CMDB when bt == BusinessObjectType.ConfigurationItem => "CI",
            MHModule.CMDB when bt == BusinessObjectType.CIRelation => "CIRelation",
            MHModule.DocumentManagement when bt == BusinessObjectType.Document => "Document",
            MHModule.Structures when bt == BusinessObjectType.CostCenter => "CostCenter",
            MHModule.Structures when bt == BusinessObjectType.Organization => "Organization",
            MHModule.Structures when bt == BusinessObjectType.Contact => "Contact",
            MHModule.Structures when bt == BusinessObjectType.Person => "Person",
            _ => string.Empty
        };

        // An unlisted pair leaves the prefix empty, giving "AttributeDefinition__name_Label" with
        // a double underscore.
        return $"AttributeDefinition_{prefix}_{name}_Label";
    }

    public async Task<Domain.Entities.Translations.Translation?> AddOrUpdate(TranslationDto translation, string newTranslationkeyName)
    {
        if (translation == null) { return null; }

        var oldTrans = (await context.TranslationRepository.GetAsync(translation.Id, new DataQuery().AddWith("Entries"))).Data?.FirstOrDefault();

        if (oldTrans != null)
        {
            // Stored entries whose language is absent from the incoming DTO are appended with
            // their stored id and text, so a partial update does not drop languages. Incoming
            // entries win for languages present in both.
            foreach (var entry in oldTrans.Entries)
            {
                if (translation.Entries.FirstOrDefault(x => x.LanguageCode == entry.LanguageCode) == null)
                {
                    translation.Entries?.Add(new TranslationEntryDto
                    {
                        Id = entry.Id,
                        LanguageCode = entry.LanguageCode,
                        Text = entry.Text,
                        TranslationId = entry.TranslationId
                    });
                }
            }

            var mappedToEdit = mapper.Map<Domain.Entities.Translations.Translation>(translation);
            // Records and entries without a DralaDexId take the one of the current context.
            if (mappedToEdit.DralaDexId == default) { mappedToEdit.DralaDexId = this.context.DralaDexId; }
            if (mappedToEdit.Entries != null)
            {
                foreach (var trEntry in mappedToEdit.Entries.Where(x => x.DralaDexId == default))
                {
                    trEntry.DralaDexId = this.context.DralaDexId;
                }
            }
            await context.TranslationRepository.EditAsync(mappedToEdit);
            return mappedToEdit;
        }
        else
        {
            var mapped = mapper.Map<Domain.Entities.Translations.Translation>(translation);
            // The key is suffixed by the count of keys starting with the requested name. With two
            // such keys, "Title" becomes "Title_3"; with none it is used as is, or empty when
            // null.
            var startingWithKeyCount = await context.TranslationRepository.CountStartingWithKey(newTranslationkeyName);
            // A new id is always assigned here, so any id on the incoming DTO is not reused when
            // no stored record matched it.
            mapped.Id = Guid.NewGuid();
            if (startingWithKeyCount > 0)
                mapped.Key = $"{newTranslationkeyName}_{startingWithKeyCount + 1}";
            else
                mapped.Key = newTranslationkeyName ?? "";

            if (mapped.DralaDexId == default) { mapped.DralaDexId = this.context.DralaDexId; }
            if (mapped.Entries != null)
            {
                foreach (var trEntry in mapped.Entries.Where(x => x.DralaDexId == default))
                {
                    trEntry.DralaDexId = this.context.DralaDexId;
                }
            }

            await context.TranslationRepository.AddAsync(mapped);
            return mapped;
        }
    }

    /// <summary>
    /// Same merge and key rules as AddOrUpdate, but works on the domain object directly without
    /// mapping or filling DralaDexId.
    /// </summary>
    public async Task<Domain.Entities.Translations.Translation?> AddOrUpdateDO(Domain.Entities.Translations.Translation translation, string newTranslationkeyName)
    {
        if (translation == null) { return null; }

        var oldTrans = (await context.TranslationRepository.GetAsync(translation.Id, new DataQuery().AddWith("Entries"))).Data?.FirstOrDefault();

        if (oldTrans != null)
        {
            foreach (var entry in oldTrans.Entries)
            {
                if (translation.Entries.FirstOrDefault(x => x.LanguageCode == entry.LanguageCode) == null)
                {
                    translation.Entries?.Add(new TranslationEntryDO
                    {
                        Id = entry.Id,
                        LanguageCode = entry.LanguageCode,
                        Text = entry.Text,
                        TranslationId = entry.TranslationId
                    });
                }
            }

            // The caller's object itself is changed: merged entries are appended to its Entries
            // list before it is stored and returned.
            await context.TranslationRepository.EditAsync(translation);
            return translation;
        }
        else
        {
            var startingWithKeyCount = await context.TranslationRepository.CountStartingWithKey(newTranslationkeyName);
            // Overwrites the caller's Id and Key before adding.
            translation.Id = Guid.NewGuid();
            if (startingWithKeyCount > 0)
                translation.Key = $"{newTranslationkeyName}_{startingWithKeyCount + 1}";
            else
                translation.Key = newTranslationkeyName ?? "";

            await context.TranslationRepository.AddAsync(translation);
            return translation;
        }
    }
}
