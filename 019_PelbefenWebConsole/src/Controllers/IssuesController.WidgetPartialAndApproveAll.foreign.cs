using AutoMapper;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Pelbefen.Shared;

using Microsoft.AspNetCore.Mvc.Localization;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Models;
using Pelbefen.Web.Console.Models.HelpDesk.IssueApproval;
using Pelbefen.Web.DTO.Common;
using Pelbefen.Web.DTO.Core.IssueChecklistItem.Queries;
using Pelbefen.Web.DTO.HelpDesk.Issue;
using Pelbefen.Web.DTO.HelpDesk.Issue.Commands;
using Pelbefen.Web.DTO.HelpDesk.Issue.Queries;
using Pelbefen.Web.DTO.HelpDesk.IssueAttribute.Queries;
using Pelbefen.Web.DTO.HelpDesk.IssueComment.Commands;
using Pelbefen.Web.DTO.HelpDesk.IssueCommentAttachment;
using Pelbefen.Web.DTO.Reports;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Pelbefen.Web.DTO.Core.Person;
using System.IO;
using Pelbefen.Web.DTO.Core.FileResource.Commands;
using Pelbefen.Web.DTO.Core.UserConditionalGroup.Queries;
using Pelbefen.Releases;
using Pelbefen.Web.Console.Services;
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.DTO.HelpDesk.Workflow.Commands;
using Pelbefen.Web.DTO.Core.IssueChecklistItem.Commands;
using System.Net;
using Pelbefen.Web.DTO.HelpDesk.IssueComment;
using Pelbefen.Web.DTO.HelpDesk.IssueComment.Queries;
using Pelbefen.Shared.Dashboards.Widgets;

namespace Pelbefen.Web.Console.Controllers;

public partial class IssuesController
{
    // Written against a widget/relation API (WidgetContext, GridServiceFactory, WorkAreaReloadManager, ApiContext.IssuePersonRelations) that this program lacks; nothing calls these actions.
    [MarkedAsSecured("This action is secured internally.")]
    public async Task<JsonResult> WidgetPartial(Guid elementId, Guid? widgetDefinitionId, bool elementIsActive, IssuePanelType panelType, List<IssuePanelType> widgetsExcludedFromStageActionDisabling, [FromServices] IHtmlLocalizer<SharedResource> htmlLocalizer, Guid? assessmentOnChangeViewDefinitionId, Guid? opinionOnChangeGridViewDefinitionId)
    {
        WidgetContext con;
        string content;

        // Opinion notification
        OpinionNotificationsQueryObject opinionData = null;
        // Only filled when an assessment grid view is given; otherwise opinionData stays null and
        // is passed on as null.
        if (assessmentOnChangeViewDefinitionId.HasValue)
        {
            var grsvc = GridServiceFactory.Create(
                gridViewDefinitionId: assessmentOnChangeViewDefinitionId.Value, // AssessmentGridViewDefinitionId
                use: GridProfile.GridViewDefinition
            );
            (opinionData, _) = await grsvc.GetGridDataSource<OpinionNotificationsQueryObject>();
            // Recipients are the person ids of both the ongoing and the outgoing mergeable
            // relation pools, concatenated with no de-duplication, so a person in both pools
            // appears twice.
            opinionData.IdsToNotify =
            [
                .. new OngoingIssueRelationsMergeablePoolQueryObjectHandler(apiContext, Mapper)
                    .HandleAsync(new OngoingIssueRelationsMergeablePoolQueryObject(opinionData.OngoingId, UserId))
                    .Result
                    .Select(x => x.PersonId),
                .. new OutgoingIssueRelationsMergeablePoolQueryObjectHandler(apiContext, Mapper)
                    .HandleAsync(new OutgoingIssueRelationsMergeablePoolQueryObject(opinionData.OngoingId, UserId, null))
                    .Result
                    .Select(x => x.PersonId)
            ];
        }


        // The issue context is taken from the current request, so the panels reflect what was
        // already loaded for this issue.
        var issueProvider = IssueContextProvider.Get(HttpContext);
        // Check if widgetId belongs to widget panel
        if (panelType == IssuePanelType.StageActions)
        {
            // The widget config is looked up by elementId in the stage-actions panel; if no widget
            // matches, DataContext is null and con.Type below depends on how the helper treats
            // null.
            con = JsonHelper.ToObjectAndLowerAllFirstLetters<WidgetContext>(issueProvider.WidgetsV2.StageActionsPanel.Widgets.FirstOrDefault(x => x.Id == elementId)?.ViewConfig.DataContext);
            content = await WorkAreaReloadManager.WidgetWithStageActionsPanel.BuildChildWidgetPartialContentAsync(context: HttpContext, elementId: elementId, widgetDefinitionId: widgetDefinitionId, htmlLocalizer);
        }
        else if (panelType == IssuePanelType.Widget)
        {
            // Same lookup as above, but against the general widgets panel, so the same elementId
            // resolves differently per panelType.
            con = JsonHelper.ToObjectAndLowerAllFirstLetters<WidgetContext>(issueProvider.WidgetsV2.WidgetsPanel.Widgets.FirstOrDefault(x => x.Id == elementId)?.ViewConfig.DataContext);
            content = await WorkAreaReloadManager.WidgetWithWidgetsPanel.BuildChildWidgetPartialContentAsync(context: HttpContext, elementId: elementId, widgetDefinitionId: widgetDefinitionId, htmlLocalizer);
        }
        else
        {
            // Only StageActions and Widget panels can be reloaded here; any other panel type fails
            // the request.
            throw new ArgumentOutOfRangeException(nameof(panelType), panelType, null);
        }

        // Called for its side effects only; its return value is discarded and the JSON body is the
        // raw content built above.
        WidgetPartialResult(
            content: content,
            widgetDefinitionId: widgetDefinitionId,
            widgetType: con.Type,
            elementIsActive: elementIsActive,
            panelType: panelType,
            widgetsExcludedFromStageActionDisabling: widgetsExcludedFromStageActionDisabling,
            opinionData: opinionData
        );

        return Json(new
        {
            success = true,
            message = null as string,
            body = content
        });
    }

    [MarkedAsSecured("This action is secured internally.")]
    public async Task<IActionResult> ApproveAll(Guid issueId)
    {
        ApiResponse response = await apiContext.IssuePersonRelations.ApproveAll(issueId);

        await ApplyModelErrorsAndNotiffyUserAsync(response, null);

        if (response.StatusCode != System.Net.HttpStatusCode.OK)
            return JsonNotSucced();

        return JsonSucced();
    }

    [MarkedAsSecured("This action is secured internally.")]
    public async Task<IActionResult> RejectAll(Guid issueId)
    {
        ApiResponse response = await apiContext.IssuePersonRelations.RejectAll(issueId);

        await ApplyModelErrorsAndNotiffyUserAsync(response, null);

        if (response.StatusCode != System.Net.HttpStatusCode.OK)
            return JsonNotSucced();

        return JsonSucced();
    }

}
