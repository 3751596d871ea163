/*
 * Builds the tiles of the help desk landing page, one for each section the signed-in user may
 * open. The constructor checks each permission in turn. For each match it appends a block with an
 * icon, a shared color, an upper-cased localized label and the controller and action to link to.
 * The order of the checks is the order of the list. A user holding none of these permissions gets
 * an empty Blocks list. Some blocks also attach route values that are passed along with their
 * link.
 */
using Pelbefen.Shared;
using Pelbefen.Shared.AssetManagement;
using Pelbefen.Shared.Common;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Models.Others;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Localization;
using Microsoft.AspNetCore.Mvc;
using System;
using System.Collections.Generic;
using System.Security.Claims;
using System.Threading.Tasks;
using static Pelbefen.Web.Console.Controllers.HelpdeskConfigurationController;

namespace Pelbefen.Web.Console.Models.HelpDesk
{
    public class HelpDeskNavigationVM
    {

        /// <summary>
        /// Filled only by the constructor. The private setter keeps callers from replacing the
        /// list, though they can still change its contents.
        /// </summary>
        public List<NavigationBlockVM> Blocks { get; private set; }

        public HelpDeskNavigationVM(IStringLocalizer localizer, ClaimsPrincipal user)
        {
            // Starts empty for every instance. Each check below is independent, so having one
            // permission adds just its own tile.
            Blocks = new List<NavigationBlockVM>();


            // ToUpper without a culture argument uses the current culture, so the label casing
            // follows the active UI language.
            if (user.HasPermission(PermissionCode.AccessToPreviewIssueCategoryList))
            {
                // Every block uses the same RGB(185, 19, 105). Changing the tile color means
                // editing each block.
                Blocks.Add(new NavigationBlockVM
                {
                    Icon = $"fad fa-bring-front",
                    IconColor = new RGB(185, 19, 105),
                    Text = localizer["Issue categories"].Value.ToUpper(),
                    ControllerName = "IssueCategories",
                    ControllerActionName = "Index"
                });
            }


            // Gated by AccessToPreviewManagementRuleDefinitionList. No route values are attached,
            // so the Issues index gets none.
            if (user.HasPermission(PermissionCode.AccessToPreviewManagementRuleDefinitionList))
            {
                Blocks.Add(new NavigationBlockVM
                {
                    Icon = $"fad fa-user-headset",
                    IconColor = new RGB(185, 19, 105),
                    Text = localizer["Issue list"].Value.ToUpper(),
                    ControllerName = "Issues",
                    ControllerActionName = "Index"
                });
            }


            // Passes module = MHModule.HelpDesk as a route value. The RuleDefinitions link
            // therefore carries the help desk module.
            if (user.HasPermission(PermissionCode.AccessToPreviewHelpdeskRuleDefinitionList))
            {
                Blocks.Add(new NavigationBlockVM
                {
                    Icon = $"fad fa-project-diagram",
                    IconColor = new RGB(185, 19, 105),
                    Text = localizer["Rules"].Value.ToUpper(),
                    ControllerName = "RuleDefinitions",
                    ControllerActionName = "Index",
                    RouteData = new { module = MHModule.HelpDesk }
                });
            }


            // Requires full workflow access rather than a preview permission.
            if (user.HasPermission(PermissionCode.FullAccessToWorkflows))
            {
                Blocks.Add(new NavigationBlockVM
                {
                    Icon = $"fad fa-chart-network",
                    IconColor = new RGB(185, 19, 105),
                    Text = localizer["Workflows"].Value.ToUpper(),
                    ControllerName = "Workflows",
                    ControllerActionName = "Index"
                });
            }

            // Carries the same module route value as the rules tile, this time for
            // RuleActionDefinitions.
            if (user.HasPermission(PermissionCode.AccessToPreviewHelpdeskRuleActionDefinitionList))
            {
                Blocks.Add(new NavigationBlockVM
                {
                    Icon = $"fad fa-location",
                    IconColor = new RGB(185, 19, 105),
                    Text = localizer["Actions"].Value.ToUpper(),
                    ControllerName = "RuleActionDefinitions",
                    ControllerActionName = "Index",
                    RouteData = new { module = MHModule.HelpDesk }
                });
            }

            // User conditional groups also carry module = MHModule.HelpDesk.
            if (user.HasPermission(PermissionCode.AccessToPreviewUserConditionalGroupsList))
            {
                Blocks.Add(new NavigationBlockVM
                {
                    Icon = $"fad fa-hand-point-up",
                    IconColor = new RGB(185, 19, 105),
                    Text = localizer["User conditional group"].Value.ToUpper(),
                    ControllerName = "UserConditionalGroups",
                    ControllerActionName = "Index",
                    RouteData = new { module = MHModule.HelpDesk }
                });
            }



            // Links to the SLAContracts action of the Documents controller rather than to an Index
            // action.
            if (user.HasPermission(PermissionCode.AccessToPreviewOrganizationSLAContractList))
            {
                Blocks.Add(new NavigationBlockVM
                {
                    Icon = $"fad fa-file-alt",
                    IconColor = new RGB(185, 19, 105),
                    Text = localizer["SLA contracts"].Value.ToUpper(),
                    ControllerName = "Documents",
                    ControllerActionName = "SLAContracts"
                });
            }

            // Independent of the contracts tile above: either SLA tile can appear without the
            // other.
            if (user.HasPermission(PermissionCode.AccessToPreviewSLADefinitionList))
            {
                Blocks.Add(new NavigationBlockVM
                {
                    Icon = $"fad fa-stopwatch",
                    IconColor = new RGB(185, 19, 105),
                    Text = localizer["SLA definitions"].Value.ToUpper(),
                    ControllerName = "SLADefinitions",
                    ControllerActionName = "Index"
                });
            }

            // Shown to holders of AccessToPreviewIssueAttributeList. It opens the IssueAttributes
            // index.
            if (user.HasPermission(PermissionCode.AccessToPreviewIssueAttributeList))
            {
                Blocks.Add(new NavigationBlockVM
                {
                    Icon = $"fad fa-th",
                    IconColor = new RGB(185, 19, 105),
                    Text = localizer["Issue - attributes"].Value.ToUpper(),
                    ControllerName = "IssueAttributes",
                    ControllerActionName = "Index"
                });
            }

            // Forms and Issue template use the same icon class, fa-file-spreadsheet, so only their
            // labels tell them apart.
            if (user.HasPermission(PermissionCode.AccessToPreviewHelpdeskFormDefinitionList))
            {
                Blocks.Add(new NavigationBlockVM
                {
                    Icon = $"fad fa-file-spreadsheet",
                    IconColor = new RGB(185, 19, 105),
                    Text = localizer["Forms"].Value.ToUpper(),
                    ControllerName = "HelpdeskFormDefinitions",
                    ControllerActionName = "Index",
                });
            }

            // Shown to holders of AccessToPreviewKnowledgeBasePostList. It opens the
            // KnowledgeBases index.
            if (user.HasPermission(PermissionCode.AccessToPreviewKnowledgeBasePostList))
            {
                Blocks.Add(new NavigationBlockVM
                {
                    Icon = $"fad fa-lightbulb-on",
                    IconColor = new RGB(185, 19, 105),
                    Text = localizer["Knowledge Bases"].Value.ToUpper(),
                    ControllerName = "KnowledgeBases",
                    ControllerActionName = "Index",
                });
            }

            // Reports passes ChartReportModule.Issues, a different enum from the MHModule used by
            // the rule tiles.
            if (user.HasPermission(PermissionCode.AccessToPreviewReportsList))
            {
                Blocks.Add(new NavigationBlockVM
                {
                    Icon = $"fad fa-chart-bar",
                    IconColor = new RGB(185, 19, 105),
                    Text = localizer["Reports"].Value.ToUpper(),
                    ControllerName = "Reports",
                    ControllerActionName = "Index",
                    RouteData = new { module = ChartReportModule.Issues }
                });
            }

            // Shown to holders of AccessToPreviewIssueWorkLogList. It opens the IssueWorkLogs
            // index.
            if (user.HasPermission(PermissionCode.AccessToPreviewIssueWorkLogList))
            {
                Blocks.Add(new NavigationBlockVM
                {
                    Icon = $"fad fa-user-clock",
                    IconColor = new RGB(185, 19, 105),
                    Text = localizer["Issue work log"].Value.ToUpper(),
                    ControllerName = "IssueWorkLogs",
                    ControllerActionName = "Index"
                });
            }

            // Shown to holders of AccessToPreviewAnnouncementList. It opens the Announcements
            // index.
            if (user.HasPermission(PermissionCode.AccessToPreviewAnnouncementList))
            {
                Blocks.Add(new NavigationBlockVM
                {
                    Icon = $"fad fa-scroll",
                    IconColor = new RGB(185, 19, 105),
                    Text = localizer["Announcements"].Value.ToUpper(),
                    ControllerName = "Announcements",
                    ControllerActionName = "Index"
                });
            }

            // AccessToPreviewIssueTemplateList gates both this tile and Task templates below, so
            // the two appear together or not at all.
            if (user.HasPermission(PermissionCode.AccessToPreviewIssueTemplateList))
            {
                Blocks.Add(new NavigationBlockVM
                {
                    Icon = $"fad fa-file-spreadsheet",
                    IconColor = new RGB(185, 19, 105),
                    Text = localizer["Issue template"].Value.ToUpper(),
                    ControllerName = "IssueTemplates",
                    ControllerActionName = "Index"
                });
            }

            // Uses the issue template permission, not a separate task template permission.
            if (user.HasPermission(PermissionCode.AccessToPreviewIssueTemplateList))
            {
                Blocks.Add(new NavigationBlockVM
                {
                    Icon = $"fad fa-tasks",
                    IconColor = new RGB(185, 19, 105),
                    Text = localizer["Task templates"].Value.ToUpper(),
                    ControllerName = "TaskTemplates",
                    ControllerActionName = "Index"
                });
            }


            // Shown to holders of AccessToPreviewIssueCommentTemplateList. It opens the
            // IssueCommentTemplates index.
            if (user.HasPermission(PermissionCode.AccessToPreviewIssueCommentTemplateList))
            {
                Blocks.Add(new NavigationBlockVM
                {
                    Icon = $"fad fa-credit-card-front",
                    IconColor = new RGB(185, 19, 105),
                    Text = localizer["Issue comment templates"].Value.ToUpper(),
                    ControllerName = "IssueCommentTemplates",
                    ControllerActionName = "Index"
                });
            }

            // FullAccessToSettings gates both Notification templates and Protocols.
            if (user.HasPermission(PermissionCode.FullAccessToSettings))
            {
                Blocks.Add(new NavigationBlockVM
                {
                    Icon = $"fas fa-text",
                    IconColor = new RGB(185, 19, 105),
                    Text = localizer["Notification templates"].Value.ToUpper(),
                    ControllerName = "NotificationTemplates",
                    ControllerActionName = "Index"
                });
            }

            if (user.HasPermission(PermissionCode.FullAccessToSettings))
            {
                // Opens ProtocolDefinitions with dataType = ProtocolDataType.Issue as a route
                // value.
                Blocks.Add(new NavigationBlockVM
                {
                    Icon = $"fad fa-file-signature",
                    IconColor = new RGB(185, 19, 105),
                    Text = localizer["Protocols"].Value.ToUpper(),
                    ControllerName = "ProtocolDefinitions",
                    ControllerActionName = "Index",
                    RouteData = new { dataType = ProtocolDataType.Issue }
                });
            }


            // Shown if the user has full help desk configuration access or may remove help desk
            // rule conditions.
            if (user.HasPermission(PermissionCode.FullAccessToHelpdeskConfiguration) ||
                user.HasPermission(PermissionCode.FullAccessToHelpdeskConfiguration) ||
                user.HasPermission(PermissionCode.PossibilityToRemoveHelpdeskRuleCondition))

            {
                Blocks.Add(new NavigationBlockVM
                {
                    Icon = $"fas fa-cog",
                    IconColor = new RGB(185, 19, 105),
                    Text = localizer["Configuration"].Value.ToUpper(),
                    ControllerName = "HelpdeskConfiguration",
                    ControllerActionName = "Index",
                });
            }
        }
    }
}
