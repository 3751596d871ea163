/*
 * Builds the view models behind the issue details widgets. Each helper takes an issue id, fetches
 * one slice of that issue through apiContext.Issues and wraps it for display. The block and
 * person-block helpers first turn the widget's parameter string into a parameters object. They
 * fill a query from its flags, falling back to per-flag defaults, and give both the response
 * content and the same parameters object to the view model. The detail and attribute helpers also
 * await translationService before returning. The helpers rely only on the controller's apiContext,
 * mapper and translationService, and none of them depends on another having run first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Mvc.Localization;
using Pelbefen.Shared.Helpdesk;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Models;
using Pelbefen.Web.Console.Models.Core.WidgetDefinition.IssueDetailsWidgets;
using Pelbefen.Web.Console.Models.HelpDesk.Issue;
using Pelbefen.Web.Console.Services;
using Pelbefen.Web.DTO.HelpDesk.Issue.Queries;

namespace Pelbefen.Web.Console.Controllers
{
    public partial class IssuesController : FileUploadController
    {
        /// <summary>
        /// Loads the full issue with its SLA data, keeps only the SLAs still in progress and maps
        /// the result to IssueVM. elementIsActive comes from the caller and is copied onto every
        /// mapped SLA entry.
        /// </summary>
        private async Task<IssueVM> GetIssueDetail(Guid elementId, bool elementIsActive, IHtmlLocalizer<SharedResource> htmlLocalizer)
        {
            // The SLA definitions are requested along with the SLAs because the ordering below
            // reads SLADefinition.Slatype from each entry.
            var issue = await apiContext.Issues.WithSLA().WithSLADefinition().WithSLAHistory().GetAsync(elementId);
            // Completed SLAs are dropped and the rest are sorted by type before mapping, so the
            // view model never sees them. For example, SLAs with types 2 (running), 1 (completed)
            // and 0 (running) become the list 0, 2.
            issue.IssueSLA = issue.IssueSLA
                .Where(x => x.SLAStatus != IssueSLAStatus.Completed)
                .OrderBy(x => x.SLADefinition.Slatype)
                .ToList();
            // Mapping runs after the filter, so model.IssueSLA holds exactly the filtered, ordered
            // entries.
            var model = mapper.Map<IssueVM>(issue);
            model.IssueSLA.ForEach(x => x.IsIssueActive = elementIsActive);
            // The model is localized with the request's localizer first and then passed through
            // the awaited translation service.
            model.Localize(htmlLocalizer);
            await model.Translate(translationService);
            return model;
        }

        /// <summary>
        /// Requests only the Description property instead of the whole issue.
        /// </summary>
        private async Task<IssueWidgetDescriptionVM> GetWidgetDescription(Guid elementId)
        {
            var props = await apiContext.Issues.GetIssueSelectedProperties(elementId, new List<string> { "Description" });
            // A null description is shown as "-". Any other value is turned into text with
            // ToString.
            var _description = props["Description"] == null ? "-" : props["Description"].ToString();

            var issue = new IssueWidgetDescriptionVM()
            {
                Id = elementId,
                Description = _description
            };
            return issue;
        }

        /// <summary>
        /// widgetParameters is the widget's stored configuration string, which is parsed into
        /// nullable flags.
        /// </summary>
        private async Task<IssueWidgetBlockVM> GetWidgetBlock(string widgetParameters, Guid elementId)
        {
            var _params = new WidgetIssueBlockViewParametersVM(widgetParameters);
            // Each flag left unset in the parameters gets its own default here. For example, with
            // an empty configuration ShowIssueSubject becomes true, while ShowIssuDueDateSLA and
            // ShowIssueChangeNumber become false.
            var queryData = new GetIssueBlockWidgetQuery
            {
                IssueId = elementId,
                ShowIssueSubject = _params.ShowIssueSubject.GetValueOrDefault(true),
                ShowIssueCategory = _params.ShowIssueCategory.GetValueOrDefault(true),
                ShowIssueStatus = _params.ShowIssueStatus.GetValueOrDefault(true),
                ShowJiraIssueStatus = _params.ShowJiraIssueStatus.GetValueOrDefault(true),
                ShowJiraIssueLink = _params.ShowJiraIssueLink.GetValueOrDefault(true),
                ShowIssuePriority = _params.ShowIssuePriority.GetValueOrDefault(true),
                ShowJiraIssuePriority = _params.ShowJiraIssuePriority.GetValueOrDefault(true),
                ShowIssueImpact = _params.ShowIssueImpact.GetValueOrDefault(true),
                ShowIssueUrgency = _params.ShowIssueUrgency.GetValueOrDefault(true),
                ShowIssuCreatedDate = _params.ShowIssuCreatedDate.GetValueOrDefault(true),
                ShowIssuDueDate = _params.ShowIssuDueDate.GetValueOrDefault(true),
                ShowIssuDueDateSLA = _params.ShowIssuDueDateSLA.GetValueOrDefault(false),
                ShowIssuSuspendedToDate = _params.ShowIssuSuspendedToDate.GetValueOrDefault(true),
                ShowIssuClosedDate = _params.ShowIssuClosedDate.GetValueOrDefault(true),
                ShowIssuTags = _params.ShowIssuTags.GetValueOrDefault(true),
                ShowIssueChangeNumber = _params.ShowIssueChangeNumber.GetValueOrDefault(false),
            };
            // Only the response's Content is kept.
            var issueWidgetBlock = (await apiContext.Issues.GetIssueBlockWidget(queryData)).Content;
            // The parsed parameters go to the view model along with the data, so it has the same
            // flags that shaped the query.
            return new IssueWidgetBlockVM(issueWidgetBlock, _params);
        }

        /// <summary>
        /// Builds the people section of the widget (reporter, recipient, author, groups, mail
        /// recipients) the same way GetWidgetBlock builds the main block.
        /// </summary>
        private async Task<IssueWidgetPersonBlockVM> GetWidgetPersonBlock(string widgetParameters, Guid elementId)
        {
            var _params = new WidgetIssuePersonsBlockViewParametersVM(widgetParameters);

            // Defaults lean toward showing core people fields but hiding finer detail. Reporter
            // company, login, full structure paths, the service recipient's email and phone, and
            // all recipient mail lists default to false unless the configuration sets them.
            var queryData = new GetIssuePersonsWidgetQuery
            {
                IssueId = elementId,
                ShowIssueReporterOrganization = _params.ShowIssueReporterOrganization.GetValueOrDefault(true),
                ShowIssueReporterCompany = _params.ShowIssueReporterCompany.GetValueOrDefault(false),

                ShowIssueReporter = _params.ShowIssueReporter.GetValueOrDefault(true),
                ShowJiraIssueTransferredBy = _params.ShowJiraIssueTransferredBy.GetValueOrDefault(false),

                ShowIssueServiceRecipient = _params.ShowIssueServiceRecipient.GetValueOrDefault(true),
                ShowIssueReporterUserGroup = _params.ShowIssueReporterUserGroup.GetValueOrDefault(true),
                ShowIssueReporterEmail = _params.ShowIssueReporterEmail.GetValueOrDefault(true),
                ShowIssueReporterUserLogin = _params.ShowIssueReporterUserLogin.GetValueOrDefault(false),
                ShowIssueReporterPhoneNumber = _params.ShowIssueReporterPhoneNumber.GetValueOrDefault(true),

                // ADDRESS INFO
                ShowIssueReporterAddress = _params.ShowIssueReporterAddress.GetValueOrDefault(true),

                ShowIssueReporterOrganizationsList = _params.ShowIssueReporterOrganizationsList.GetValueOrDefault(true),
                ShowIssueReporterLocationStructure = _params.ShowIssueReporterLocationStructure.GetValueOrDefault(true),
                ShowIssueReporterLocationStructureFullPath = _params.ShowIssueReporterLocationStructureFullPath.GetValueOrDefault(false),
                ShowIssueReporterLocationStructureAddress = _params.ShowIssueReporterLocationStructureAddress.GetValueOrDefault(false),
                ShowIssueReporterOrganizationalStructure = _params.ShowIssueReporterOrganizationalStructure.GetValueOrDefault(true),
                ShowIssueReporterOrganizationalStructureFullPath = _params.ShowIssueReporterOrganizationalStructureFullPath.GetValueOrDefault(false),
                ShowIssueReporterOrganizationContacts = _params.ShowIssueReporterOrganizationContacts.GetValueOrDefault(true),
                ShowIssueReporterOrganizationAllContacts = _params.ShowIssueReporterOrganizationAllContacts.GetValueOrDefault(false),

                ShowIssueServiceRecipientEmail = _params.ShowIssueServiceRecipientEmail.GetValueOrDefault(false),
                ShowIssueServiceRecipientPhoneNumber = _params.ShowIssueServiceRecipientPhoneNumber.GetValueOrDefault(false),
                ShowIssueServiceRecipientLocationStructureFullPath = _params.ShowIssueServiceRecipientLocationStructureFullPath.GetValueOrDefault(false),

                // END OF ADDRESS INFO

                ShowIssueCommunicationChannel = _params.ShowIssueCommunicationChannel.GetValueOrDefault(true),

                ShowIssueAuthor = _params.ShowIssueAuthor.GetValueOrDefault(true),
                ShowIssueAuthorAgent = _params.ShowIssueAuthorAgent.GetValueOrDefault(true),
                ShowIssueRelatedPersons = _params.ShowIssueRelatedPersons.GetValueOrDefault(true),

                ShowIssueAssigneeGroups = _params.ShowIssueAssigneeGroups.GetValueOrDefault(true),
                ShowIssueObserverGroups = _params.ShowIssueObserverGroups.GetValueOrDefault(true),

                ShowRecipientMails = _params.ShowRecipientMails.GetValueOrDefault(false),
                ShowRecipientMailsBcc = _params.ShowRecipientMailsBcc.GetValueOrDefault(false),
                ShowRecipientMailsCc = _params.ShowRecipientMailsCc.GetValueOrDefault(false),
            };
            // As in GetWidgetBlock, only the response content is used.
            var issuePersonWidgetBlock = (await apiContext.Issues.GetIssuePersonsWidget(queryData)).Content;

            // The same parameters object built from widgetParameters goes to the view model with
            // the content.
            return new IssueWidgetPersonBlockVM(issuePersonWidgetBlock, _params);
        }


        private async Task<IssueWidgetAttributeVM> GetWidgetAttributes(Guid elementId)
        {
            // Takes no widget parameters. The attribute data is fetched by issue id alone and
            // wrapped directly.
            var issueAttributeWidget = (await apiContext.Issues.GetIssueAttributeWidget(elementId)).Content;
            var issue = new IssueWidgetAttributeVM(issueAttributeWidget);
            // Translation is awaited on the built view model before it is returned.
            await issue.Translate(translationService);
            return issue;
        }
    }
}
