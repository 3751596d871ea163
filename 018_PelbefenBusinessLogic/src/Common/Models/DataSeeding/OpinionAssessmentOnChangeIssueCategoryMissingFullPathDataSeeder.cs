/*
 * Gives the opinion and assessment system categories a full-path name translation in four
 * languages. Each category is found by its system code. Each one that exists gets a path under the
 * Task type, and a missing one is skipped without error. The commit runs even if neither category
 * was found.
 */
using Microsoft.EntityFrameworkCore;
using Pelbefen.BusinessLogic.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Entities.Models.Dashboards;
using Pelbefen.DataAccess.Entities.Models.Translations;
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.Core;
using Pelbefen.Domain.Entities.Dashboards;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Domain.Entities.Translations;
using Pelbefen.Shared;
using System;
using System.Threading.Tasks;
using static Pelbefen.Shared.Dashboards.WidgetParameters;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

public class OpinionAssessmentOnChangeIssueCategoryMissingFullPathDataSeeder : IDataSeeder
{
    public async Task SeedDataAsync(DAOContext context)
    {

        // Only the first match is used for each system code. If several categories share a code,
        // the rest are not updated.
        var opinion = (await context.IssueCategoryRepository.GetBySystemTypeCode(SystemCategoryCode.OpinionOnChange)).Data.FirstOrDefault();
        var assessment = (await context.IssueCategoryRepository.GetBySystemTypeCode(SystemCategoryCode.AssessmentOnChange)).Data.FirstOrDefault();

        if (opinion != null)
        {
            // The escaped backslash gives a single "\" in the stored text, so the English path
            // reads "Task \ Opinion on change". The translation key embeds the category Id.
            opinion.FullPathName = Translation.CreateSystem($"IssueCategory_{opinion.Id}_FullPathName", "Task \\ Opinion on change", "Zadanie \\ Opinia zmiany", "Aufgabe \\ Meinung ändern", "Tarea \\ Opinión sobre el cambio");
            await context.IssueCategoryRepository.EditAsync(opinion);
        }

        if (assessment != null)
        {
            assessment.FullPathName = Translation.CreateSystem($"IssueCategory_{assessment.Id}_FullPathName", "Task \\ Assessment on change", "Zadanie \\ Ocena zmiany", "Aufgabe \\ Bewertung ändern", "Tarea \\ Evaluación del cambio");
            await context.IssueCategoryRepository.EditAsync(assessment);
        }

        await context.CommitAsync();
    }
}
