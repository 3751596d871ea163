/*
 * Adds two system issue categories and a details-panel widget definition for opinions and
 * assessments on change. Both categories belong to the Task issue type. Nothing is added when that
 * type is missing. The three new records are saved in one commit at the end.
 */
using Microsoft.EntityFrameworkCore;
using Pelbefen.BusinessLogic.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Entities;
using Pelbefen.DataAccess.Entities.Models.Dashboards;
using Pelbefen.DataAccess.Entities.Models.Translations;
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.Core;
using Pelbefen.Domain.Entities.Dashboards;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Domain.Entities.Translations;
using Pelbefen.Shared;
using Pelbefen.Shared.Dashboards.Widgets;
using Pelbefen.Utilities.DataQueries;
using System;
using System.Threading.Tasks;
using static Pelbefen.Shared.Dashboards.WidgetParameters;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

public class OpinionAssessmentOnChangeIssueCategoryDataSeeder : IDataSeeder
{
    public async Task SeedDataAsync(DAOContext context)
    {
        // A null result means there is no Task issue type in this store. The method then returns
        // before creating anything.
        var issueTypeTaskId = await context.IssueTypeRepository.GetIssueTypeIdBySystemCode(IssueTypeCode.Task);
        if (issueTypeTaskId == null)
            return;

        // A root-level category, since parentId is null. Its name is given in four languages, in
        // the order English, Polish, German, Spanish, and orderIndex 1 places it before the
        // assessment category, which gets 2.
        var opinion = IssueCategory.CreateSystem(
            context.DralaDexId,
            "fa-regular fa-pen",
            issueTypeTaskId.Value,
            name: new("Opinion on change", "Opinia zmiany", "Meinung ändern", "Opinión sobre el cambio"),
            description: null,
            orderIndex: 1, parentId: null,
            code: SystemCategoryCode.OpinionOnChange);

        var assessment = IssueCategory.CreateSystem(
            context.DralaDexId,
            "fa-regular fa-clipboard-check",
            issueTypeTaskId.Value,
            name: new("Assessment on change", "Ocena zmiany", "Änderungsbewertung", "Evaluación del cambio"),
            description: null,
            orderIndex: 2, parentId: null,
             code: SystemCategoryCode.AssessmentOnChange);

        await context.IssueCategoryRepository.AddAsync(opinion);
        await context.IssueCategoryRepository.AddAsync(assessment);

        // add widgetDef
        var issueDetailsPanelWidget = WidgetDefinition.CreateSystem(context.DralaDexId, "IssueDetailsPanelWidget",
               IssuePanelType.OpinionAssessmentOnChange,
               "Request for change",
               "Wniosek o zmiane",
               "Änderungsantrag",
               "Solicitud de cambio");
        await context.WidgetDefinitionRepository.AddAsync(issueDetailsPanelWidget);

        await context.CommitAsync();
    }
}
