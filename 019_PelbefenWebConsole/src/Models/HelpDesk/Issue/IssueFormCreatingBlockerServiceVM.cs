/*
 * Before a new help desk issue is saved, checks whether the reporter already has a blocking issue
 * in the chosen category and records model-state errors if so. Two configuration values each hold
 * a JSON list of category ids. One list blocks when the reporter has an open issue in the
 * category, and the other when the reporter has an issue without a filled questionnaire. The
 * reporter is taken from the form's reporter attribute, with the logged-in person as the fallback.
 * Each error message embeds an HTML link built from the configured base URL.
 */
using DNTCaptcha.Core;
using Microsoft.AspNetCore.Mvc.ModelBinding;
using Microsoft.Extensions.Localization;
using Newtonsoft.Json;
using Pelbefen.Shared;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.Console.Controllers;
using Pelbefen.Web.Console.Models.CMDB.AttributeDefinition;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Pelbefen.Web.Console.Models.HelpDesk.Issue
{
	public class IssueFormCreatingBlockerServiceVM : IssueFormServiceVMBase
	{
		public IssueFormCreatingBlockerServiceVM(
			IssueFormVM vm,
			ApiContext context,
			IStringLocalizer<IssuesController> localizer,
			string? changeField, Guid? loggedPersonId) : base(vm, context, localizer, changeField, loggedPersonId) { }

		/// <summary>
		/// Errors go under the key "BlockingCreationNewIssue", and both checks can fire, so one
		/// call may add two messages. The method returns without adding anything when neither list
		/// is configured or when no reporter or category can be found.
		/// </summary>
		public async Task ApplyModelStateWithOptionallyErrors(ModelStateDictionary ModelState)
		{
			string? blockByMultiTicketSameOpenIssues = await context.Configuration.GetConfigurationValue(ConfigurationKey.CategoryIdsWithBlockingMultiTicketsByTheSameReporter);
			string? blockByMultiTicketSameOpenIssuesWithoutFillQuestionary = await context.Configuration.GetConfigurationValue(ConfigurationKey.CategoryIdsWithBlockingMultiTicketsByTheSameReporter_WithoutFillQuestionnaire);

			// Both values empty means blocking is off, so the form is not inspected at all.
			if (string.IsNullOrEmpty(blockByMultiTicketSameOpenIssues) && string.IsNullOrEmpty(blockByMultiTicketSameOpenIssuesWithoutFillQuestionary))
				return;

			List<Guid> issueCategoryIdsWithBlockingOpenIssuesListByReporter = new List<Guid> { };
			// The value must parse as a JSON array of GUIDs; a malformed value makes JsonConvert
			// throw.
			if (!string.IsNullOrEmpty(blockByMultiTicketSameOpenIssues))
				issueCategoryIdsWithBlockingOpenIssuesListByReporter = JsonConvert.DeserializeObject<List<Guid>>(blockByMultiTicketSameOpenIssues);

			List<Guid> issueCategoryIdsWithBlockingOpenIssuesListByReporterWithoutFillQuestionary = new List<Guid> { };
			if (!string.IsNullOrEmpty(blockByMultiTicketSameOpenIssuesWithoutFillQuestionary))
				issueCategoryIdsWithBlockingOpenIssuesListByReporterWithoutFillQuestionary = JsonConvert.DeserializeObject<List<Guid>>(blockByMultiTicketSameOpenIssuesWithoutFillQuestionary);

			FormAttributeValueVM? issueReporterAttribute = vm.Attributes.Where(x => x.Attribute?.SystemAttributeCode == SystemAttributeCode.IssueReporter).FirstOrDefault();
			// A missing attribute or an empty id list yields null here, which switches to the
			// logged-in person below.
			Guid? issueReporterId = issueReporterAttribute?.IdValueList.FirstOrDefault();
			if(issueReporterId == null || issueReporterId == Guid.Empty )
				issueReporterId = loggedPersonId;
			if(issueReporterId == null || issueReporterId == Guid.Empty)
				return;

			Guid? issueCategoryId = vm.IssueCategoryId;
			if (issueCategoryId == null || issueCategoryId == Guid.Empty)
				return;

				// A category listed in both configuration values is checked by both blocks.
				if (issueCategoryIdsWithBlockingOpenIssuesListByReporter.Any(x => x == issueCategoryId.Value))
			{
				Guid? openIssueId = await context.Issues.GetFirstOpenIssueIdReportedByInCategory(issueReporterId.Value, issueCategoryId.Value);
				if(openIssueId != null)
				{
					string issueLink = await GenerateIssueLink(openIssueId.Value);
					// The placeholder is replaced textually rather than formatted, so the raw HTML
					// link ends up inside the error text.
					string errorMsgToDisplay = localizer["There is already open issue {0} reported by given person!"].Value.Replace("{0}", issueLink);
					ModelState.AddModelError("BlockingCreationNewIssue", errorMsgToDisplay);
				}
			}

			if (issueCategoryIdsWithBlockingOpenIssuesListByReporterWithoutFillQuestionary.Any(x => x == issueCategoryId.Value))
			{
				Guid? openIssueId = await context.Issues.GetFirstNotConfirmIssueIdReportedByInCategory(issueReporterId.Value, issueCategoryId.Value, false);
				if (openIssueId != null)
				{
					string issueLink = await GenerateIssueLink(openIssueId.Value);
					string errorMsgToDisplay = localizer["There is already issue {0} without questionnaire fill reported by given person in this category!"].Value.Replace("{0}", issueLink);
					ModelState.AddModelError("BlockingCreationNewIssue", errorMsgToDisplay);
				}
			}
		}

		/// <summary>
		/// Reads the same two keys as ApplyModelStateWithOptionallyErrors, so it returns true
		/// exactly when that method gets past its first early return.
		/// </summary>
		public async Task<bool> CheckBlockingEnabled()
		{
			string? enabled_config = await context.Configuration.GetConfigurationValue(ConfigurationKey.CategoryIdsWithBlockingMultiTicketsByTheSameReporter);
			string? enabled_config_noanswer = await context.Configuration.GetConfigurationValue(ConfigurationKey.CategoryIdsWithBlockingMultiTicketsByTheSameReporter_WithoutFillQuestionnaire);

			return !string.IsNullOrEmpty(enabled_config) || !string.IsNullOrEmpty(enabled_config_noanswer);
		}

		private async Task<string> GenerateIssueLink(Guid issueId)
		{
			string baseUrl = await context.Configuration.GetConfigurationValue(ConfigurationKey.BaseURL);

			// The base URL is joined without a separator, so it must already end with '/' for the
			// path Issues/Details?id=<guid> to form correctly.
			return $"<a href=\"{baseUrl}Issues/Details?id={issueId}\">Link</a>";
		}
	}
}
