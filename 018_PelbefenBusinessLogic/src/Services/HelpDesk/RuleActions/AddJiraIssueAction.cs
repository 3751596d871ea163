/*
 * Creates a Jira issue from a help-desk issue and records the Jira identifier back on the local
 * issue. It reads the Jira URL, username and password from configuration and loads the local issue
 * with its attached files. It builds the summary and description by placeholder replacement and
 * creates the issue with the chosen project, type and priority. It then uploads the files, turns
 * inline image markers into attachment references and saves a second time. Any exception is caught
 * and returned as text.
 */
using Atlassian.Jira;
using HtmlAgilityPack;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions.Common;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Domain.Entities;
using Pelbefen.Shared;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Utilities.DataQueries;
using Newtonsoft.Json;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions
{
   
   public class AddJiraIssueAction : IssueAction, IRuleAction<string>
   {
      /// <summary>
      /// Set only by the parameterised constructor; the two-argument constructor leaves it null.
      /// </summary>
      private readonly AddJiraIssueActionParams _params;

      public bool IsQueuable { get; set; } = true;

      public AddJiraIssueAction(Guid issueId, DAOContext context) : base(issueId, context)
      {

      }

      public AddJiraIssueAction(Guid issueId, AddJiraIssueActionParams _params, Guid ruleActionId, Guid? ruleId, Guid? workflowNodeId, DAOContext context) : base(issueId, ruleActionId, ruleId, workflowNodeId, context)
      {
         this._params = _params;
      }

      /// <summary>
      /// Serializes the parameters to JSON and hands them to the base class's queueing overload.
      /// </summary>
      public Task AddToQueueAsync()
      {
         return AddToQueueAsync(JsonConvert.SerializeObject(_params), true);
      }

      /// <summary>
      /// Returns "Ok" on success, or the caught exception's ToString text, so callers must inspect
      /// the string rather than catch.
      /// </summary>
      public async Task<string> DoActionWithResultAsync()
      {
         FieldsWithPlaceholders emailTemplate = null;

         try
         {
            var jiraUrl = await context.Configuration.GetByKey(ConfigurationKey.JiraApiBaseUrl);
            // Each setting falls back to null when the lookup has no data or no rows; only the
            // first row is used.
            var jiraUrlString = jiraUrl.Data?.FirstOrDefault()?.Value;

            var jiraUser = await context.Configuration.GetByKey(ConfigurationKey.JiraApiUsername);
            var jiraUsername = jiraUser.Data?.FirstOrDefault()?.Value;

            var jiraPassword = await context.Configuration.GetByKey(ConfigurationKey.JiraApiPassword);
            var jiraPasswordString = jiraPassword.Data?.FirstOrDefault()?.Value;

            var contentAttachmentRelation = context.IssueRelationContextRepository.GetBySystemCodeAsync(IssueAttachmentRelationContextCode.ContentAttachment).Result.Data.FirstOrDefault();

            // When no issue matches, this is null and the next line throws; the catch below turns
            // that into the returned text.
            Pelbefen.Domain.Entities.HelpDdesk.Issue pelbefenIssue = (await context.IssueRepository.GetAsync(issueId, new DataQuery())).Data?.FirstOrDefault();
            List<FileResource> pelbefenIssueAttachments = context.FileResourceRepository.GetAllAssociatedWithIssue(pelbefenIssue.Id).Data;
            var issueReporter = await context.PersonDAORepository.GetAsync(issueId);
            var hasReporterContact = pelbefenIssue.IssueRelationIssue.Any(r => r.IssueRelationContextId == contentAttachmentRelation.Id);

            // Setup Jira REST Client
            var jira = Atlassian.Jira.Jira.CreateRestClient(jiraUrlString, jiraUsername, jiraPasswordString);

            var projects = await jira.Projects.GetProjectsAsync();

            // Matched by id from the parameters; with no match this is null and later member
            // access fails into the catch.
            var selectedProject = projects.FirstOrDefault(x => x.Id == _params.ProjectId);
            await selectedProject.GetIssueTypesAsync();

            var issueTypes = await selectedProject.GetIssueTypesAsync();

            var selectedIssueType = issueTypes.FirstOrDefault(x => x.Id == _params.IssueTypeId);

            var issuePriorities = await jira.Priorities.GetPrioritiesAsync();

            emailTemplate = new FieldsWithPlaceholders { Contents = _params.Description, Subject = _params.Summary, To = "" };
            // Placeholders are always resolved in US English here. The recipient field is unused,
            // so it is set to empty.
            emailTemplate = await ReplacePlaceholderFields(emailTemplate, LanguageCode.EN_US, new FieldsWithPlaceholdersOptions(issueId));

            // Creates only a local object; nothing reaches Jira until SaveChangesAsync.
            var issue = jira.CreateIssue(selectedProject.Key);
            issue.Type = selectedIssueType;
            issue.Priority = issuePriorities.FirstOrDefault(x => x.Id == _params.IssuePriorityId);
            issue.Summary = emailTemplate.Subject;
            issue.Description = emailTemplate.Contents;
            // Each image tag becomes a text marker holding its file name. For example, src
            // "cid:img/a.png" loses "cid:", splits on '/', keeps "a.png" and gives
            // "PELBEFEN_IMG_START:a.png:PELBEFEN_IMG_END". A tag without src gives "bad image".
            issue.Description = issue.Description.StripHtmlAndTryReplaceImages(node =>
            {
               var imageName = node.Attributes["src"]?.Value?.Replace("cid:", "")?.Split(new char[] { '/' })?.LastOrDefault() ?? "bad image";
               string newtag = $"PELBEFEN_IMG_START:{imageName}:PELBEFEN_IMG_END";
               return newtag;
            });
            // The first save creates the issue remotely, which is needed before links and
            // attachments can be added to it.
            await issue.SaveChangesAsync();

            if (!_params.RemoteLinkIsNullOrEmpty())
               await issue.AddRemoteLinkAsync(_params.RemoteLink, _params.RemoteLinkTitle);

            foreach (var atachement in pelbefenIssueAttachments)
            {
               // Files are uploaded one request per attachment, using the stored name and content.
               await issue.AddAttachmentAsync(new UploadAttachmentInfo[] { new UploadAttachmentInfo(atachement.Name, atachement.Content) });
            }
            // Markers become Jira attachment references, e.g.
            // "PELBEFEN_IMG_START:a.png:PELBEFEN_IMG_END" turns into " [^a.png]", which only
            // resolve after the uploads above.
            issue.Description = issue.Description.Replace("PELBEFEN_IMG_START:", " [^").Replace(":PELBEFEN_IMG_END", "]");
            // The second save pushes the description with the marker rewrites.
            await issue.SaveChangesAsync();
            // EditAsync followed by CommitAsync persists the Jira identifier on the local issue.
            pelbefenIssue.JiraIssueId = issue.JiraIdentifier;
            await context.IssueRepository.EditAsync(pelbefenIssue);
            await context.CommitAsync();
         }
         catch (Exception e)
         {
            return e.ToString();
         }
         return "Ok";
      }
   }


}
