using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions.Common;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities;
using Pelbefen.Shared.Cryptography;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Pelbefen.Utilities.Extensions;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions
{
   /// <summary>
   /// Configuration for the "Add Mantis issue" rule action. Serialized as the action's
   /// JSON parameters when the action is queued.
   /// </summary>
   public class AddMantisIssueActionParams
   {
      // Mantis instance base URL.
      public string BaseUrl { get; set; }

      // Encrypted Mantis API token, sent decrypted as the raw Authorization header (no "Bearer" prefix).
      public string ApiToken { get; set; }

      // Target Mantis project id.
      public int ProjectId { get; set; }

      // Category name within the project.
      public string Category { get; set; }

      // Issue fields posted to Mantis; empty optional fields are left out.
      public string Summary { get; set; }
      /// <summary>
      /// Description may contain HTML; it is converted to plain text before sending.
      /// </summary>
      public string Description { get; set; }
      public string Priority { get; set; }
      public string Severity { get; set; }
      public string Handler { get; set; }
      /// <summary>
      /// When false, no files are read or sent.
      /// </summary>
      public bool IncludeAttachments { get; set; }
   }

   /// <summary>
   /// Rule action that creates an issue in a Mantis project when its rule fires.
   /// Uses the Mantis REST API (POST &lt;base&gt;/api/rest/issues with the API token as the Authorization header).
   /// </summary>
   public class AddMantisIssueAction : IssueAction, IRuleAction<string>
   {
      private readonly AddMantisIssueActionParams _params;
      private readonly IServiceProvider serviceProvider;
      private readonly ILogger<AddMantisIssueAction> logger;

      public bool IsQueuable { get; set; } = true;

      public AddMantisIssueAction(Guid issueId, AddMantisIssueActionParams @params, DAOContext context, IServiceProvider serviceProvider, Guid? ruleActionId = null, Guid? ruleId = null, Guid? workflowNodeId = null) : base(issueId, ruleActionId, ruleId, workflowNodeId, context)
      {
         this._params = @params;
         this.serviceProvider = serviceProvider;
         this.logger = serviceProvider.GetService<ILogger<AddMantisIssueAction>>();
      }

      public Task AddToQueueAsync()
      {
         return AddToQueueAsync(JsonConvert.SerializeObject(_params), true);
      }

      public async Task<string> DoActionWithResultAsync()
      {
         var baseUrl = _params.BaseUrl?.Trim().TrimEnd('/');

         // Unlike the Jira action, failures here throw instead of being returned as text.
         if (string.IsNullOrEmpty(baseUrl) || string.IsNullOrEmpty(_params.ApiToken))
            throw new InvalidOperationException("Mantis URL and API token are required.");

         // Resolve placeholders in summary and description.
         var template = await ReplacePlaceholderFields(
            new FieldsWithPlaceholders { To = "", Subject = _params.Summary, Contents = _params.Description },
            context.UserLanguage,
            new FieldsWithPlaceholdersOptions(issueId));

         // Optional references left null are dropped from the JSON by NullValueHandling.Ignore, so
         // Mantis applies its own defaults for them.
         var request = new MantisIssueRequest
         {
            Summary = ToPlainText(template.Subject),
            Description = ToPlainText(template.Contents),
            Project = new MantisRef { Id = _params.ProjectId },
            Category = new MantisRef { Name = _params.Category },
            Priority = string.IsNullOrWhiteSpace(_params.Priority) ? null : new MantisRef { Name = _params.Priority.Trim() },
            Severity = string.IsNullOrWhiteSpace(_params.Severity) ? null : new MantisRef { Name = _params.Severity.Trim() },
            Handler = string.IsNullOrWhiteSpace(_params.Handler) ? null : new MantisRef { Name = _params.Handler.Trim() },
            Files = _params.IncludeAttachments ? GetAttachments() : null
         };

         var client = serviceProvider.GetRequiredService<IHttpClientFactory>().CreateClient();
         using var message = new HttpRequestMessage(HttpMethod.Post, $"{baseUrl}/api/rest/issues");
         // TryAddWithoutValidation lets the token go in unchanged, as Mantis expects, rather than
         // being parsed as a scheme and credentials.
         message.Headers.TryAddWithoutValidation("Authorization", SecretCryptography.Decrypt(_params.ApiToken));
         message.Content = new StringContent(
            JsonConvert.SerializeObject(request, new JsonSerializerSettings { NullValueHandling = NullValueHandling.Ignore }),
            Encoding.UTF8,
            "application/json");

         // The body is read on both paths so a failure can be logged and included in the
         // exception.
         using var response = await client.SendAsync(message);
         var responseBody = await response.Content.ReadAsStringAsync();

         if (!response.IsSuccessStatusCode)
         {
            logger?.LogError("Mantis issue creation failed for IssueId={IssueId}: {StatusCode} {Body}", issueId, (int)response.StatusCode, responseBody);
            // Status code and response body are put in the message so the rule log shows why
            // Mantis refused the issue.
            throw new HttpRequestException($"Mantis API returned {(int)response.StatusCode} {response.ReasonPhrase}: {responseBody}");
         }

         // Null when the response has no issue object; the returned text then holds an empty id.
         var createdIssue = JsonConvert.DeserializeObject<MantisIssueResponse>(responseBody)?.Issue?.Id;
         logger?.LogInformation("Mantis issue {MantisIssueId} created for IssueId={IssueId}", createdIssue, issueId);

         return $"Mantis issue #{createdIssue}: {baseUrl}/view.php?id={createdIssue}";
      }

      /// <summary>Non-empty issue attachments as Mantis' inline format: name + base64-encoded content.</summary>
      private List<MantisFile> GetAttachments()
      {
         // Files with null or empty content are skipped; every file is loaded fully and held
         // base64 in memory within a single request.
         return context.FileResourceRepository.GetAllAssociatedWithIssue(issueId).Data
            .Where(f => f.Content?.Length > 0)
            .Select(f => new MantisFile { Name = f.Name, Content = Convert.ToBase64String(f.Content) })
            .ToList();
      }

      /// <summary>Converts the html template text to plain text for Mantis.</summary>
      private static string ToPlainText(string html)
      {
         // Null and empty input are returned unchanged, so an empty summary stays empty.
         if (string.IsNullOrEmpty(html))
            return html;

         // keep explicit line breaks and block boundaries before stripping the rest
         var withBreaks = Regex.Replace(html, @"<\s*br\s*/?\s*>|</\s*(p|div|li|tr|h[1-6])\s*>", "\n", RegexOptions.IgnoreCase);
         // Entities are decoded after tags are stripped, so text such as "&lt;b&gt;" ends up as
         // literal "<b>" rather than being removed.
         return WebUtility.HtmlDecode(withBreaks.StripHTML()).Trim();
      }

      // Mantis REST API issue payload: { "project": { "id": ... }, "summary": ..., ... }
      private class MantisIssueRequest
      {
         [JsonProperty("summary")] public string Summary { get; set; }
         [JsonProperty("description")] public string Description { get; set; }
         [JsonProperty("project")] public MantisRef Project { get; set; }
         [JsonProperty("category")] public MantisRef Category { get; set; }
         [JsonProperty("priority")] public MantisRef Priority { get; set; }
         [JsonProperty("severity")] public MantisRef Severity { get; set; }
         [JsonProperty("handler")] public MantisRef Handler { get; set; }
         [JsonProperty("files")] public List<MantisFile> Files { get; set; }
      }

      // Reference to a Mantis object by id or by name.
      private class MantisRef
      {
         /// <summary>
         /// Nullable so that a name-only reference serializes without an "id" field.
         /// </summary>
         [JsonProperty("id")] public int? Id { get; set; }
         [JsonProperty("name")] public string Name { get; set; }
      }

      private class MantisFile
      {
         [JsonProperty("name")] public string Name { get; set; }
         [JsonProperty("content")] public string Content { get; set; }
      }

      private class MantisIssueResponse
      {
         [JsonProperty("issue")] public MantisRef Issue { get; set; }
      }
   }
}
