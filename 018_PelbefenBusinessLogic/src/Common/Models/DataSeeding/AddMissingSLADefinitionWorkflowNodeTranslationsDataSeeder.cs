/*
 * Copies a fallback text into the French, Vietnamese and Dutch entries of SLA definition and
 * workflow node translations wherever those languages are missing. SLA definitions are processed
 * first, then all workflow nodes including removed ones. For each record, the name translation and
 * the description translation are reloaded by id with their Entries and handled the same way. A
 * single commit at the end saves every edit.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Domain.Entities.HelpDesk.Workflows;
using Pelbefen.Domain.Entities.Translations;
using Pelbefen.Shared;
using Pelbefen.Utilities.DataQueries;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

public class AddMissingSLADefinitionWorkflowNodeTranslationsDataSeeder : IDataSeeder
{
    /// <summary>
    /// For every added entry the fallback text is English, else Polish, else an empty string, and
    /// the same fallback fills all three languages.
    /// </summary>
    public async Task SeedDataAsync(DAOContext context)
    {
        var slas = (await context.SLADefinitionRepository.GetAllAsync(new DataQuery().AddWith("Name.Entries").AddWith("Description.Entries"))).Data;

        foreach (var sla in slas)
        {
            var translationName = await context.TranslationRepository.GetAsync(new DataQuery().AddWith("Entries"), sla.NameId);
            // A translation is edited only when at least one of the three languages is null; a
            // missing translation or a complete one is left alone. Example: TextFr set while
            // TextVi and TextNl are null gives two new entries, both with the English text, and
            // one EditAsync call.
            if (translationName is not null && (translationName.TextFr is null || translationName.TextVi is null || translationName.TextNl is null))
            {
                // The three checks are independent, so any mix of missing languages is filled in a
                // single visit to the translation.
                if (translationName.TextFr is null)
                {
                    translationName.Entries.Add(new TranslationEntryDO(translationName.TextEn ?? translationName.TextPl ?? "", LanguageCode.FR_FR));
                }
                if (translationName.TextVi is null)
                {
                    translationName.Entries.Add(new TranslationEntryDO(translationName.TextEn ?? translationName.TextPl ?? "", LanguageCode.VI_VN));
                }
                if (translationName.TextNl is null)
                {
                    translationName.Entries.Add(new TranslationEntryDO(translationName.TextEn ?? translationName.TextPl ?? "", LanguageCode.NL_NL));
                }
                await context.TranslationRepository.EditAsync(translationName);
            }

            // The description is checked separately from the name, so a record can have its name
            // edited, its description edited, both or neither.
            var translationDescription = await context.TranslationRepository.GetAsync(new DataQuery().AddWith("Entries"), sla.DescriptionId);
            if (translationDescription is not null && (translationDescription.TextFr is null || translationDescription.TextVi is null || translationDescription.TextNl is null))
            {
                if (translationDescription.TextFr is null)
                {
                    translationDescription.Entries.Add(new TranslationEntryDO(translationDescription.TextEn ?? translationDescription.TextPl ?? "", LanguageCode.FR_FR));
                }
                if (translationDescription.TextVi is null)
                {
                    translationDescription.Entries.Add(new TranslationEntryDO(translationDescription.TextEn ?? translationDescription.TextPl ?? "", LanguageCode.VI_VN));
                }
                if (translationDescription.TextNl is null)
                {
                    translationDescription.Entries.Add(new TranslationEntryDO(translationDescription.TextEn ?? translationDescription.TextPl ?? "", LanguageCode.NL_NL));
                }
                await context.TranslationRepository.EditAsync(translationDescription);
            }
        }

        // Removed workflow nodes are included, so their name and description translations are
        // filled in as well.
        var workflowNodes = (await context.WorkflowNodeRepository.GetAllIncludingRemovedAsync(new DataQuery().AddWith("Name.Entries").AddWith("Description.Entries"))).Data;

        foreach (var workflowNode in workflowNodes)
        {
            var translationName = await context.TranslationRepository.GetAsync(new DataQuery().AddWith("Entries"), workflowNode.NameId);
            // Same rule as for SLA names: only null languages get an entry, and one EditAsync
            // covers all the entries that were added.
            if (translationName is not null && (translationName.TextFr is null || translationName.TextVi is null || translationName.TextNl is null))
            {
                if (translationName.TextFr is null)
                {
                    translationName.Entries.Add(new TranslationEntryDO(translationName.TextEn ?? translationName.TextPl ?? "", LanguageCode.FR_FR));
                }
                if (translationName.TextVi is null)
                {
                    translationName.Entries.Add(new TranslationEntryDO(translationName.TextEn ?? translationName.TextPl ?? "", LanguageCode.VI_VN));
                }
                if (translationName.TextNl is null)
                {
                    translationName.Entries.Add(new TranslationEntryDO(translationName.TextEn ?? translationName.TextPl ?? "", LanguageCode.NL_NL));
                }
                await context.TranslationRepository.EditAsync(translationName);
            }

            // The description follows the same rule, independent of whether the node's name needed
            // entries.
            var translationDescription = await context.TranslationRepository.GetAsync(new DataQuery().AddWith("Entries"), workflowNode.DescriptionId);
            if (translationDescription is not null && (translationDescription.TextFr is null || translationDescription.TextVi is null || translationDescription.TextNl is null))
            {
                if (translationDescription.TextFr is null)
                {
                    translationDescription.Entries.Add(new TranslationEntryDO(translationDescription.TextEn ?? translationDescription.TextPl ?? "", LanguageCode.FR_FR));
                }
                if (translationDescription.TextVi is null)
                {
                    translationDescription.Entries.Add(new TranslationEntryDO(translationDescription.TextEn ?? translationDescription.TextPl ?? "", LanguageCode.VI_VN));
                }
                if (translationDescription.TextNl is null)
                {
                    translationDescription.Entries.Add(new TranslationEntryDO(translationDescription.TextEn ?? translationDescription.TextPl ?? "", LanguageCode.NL_NL));
                }
                await context.TranslationRepository.EditAsync(translationDescription);
            }
        }

        // Commits the SLA and workflow node edits together in one call.
        await context.CommitAsync();
    }
}
