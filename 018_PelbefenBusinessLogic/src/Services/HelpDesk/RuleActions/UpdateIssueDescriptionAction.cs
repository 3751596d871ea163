/*
 * Rewrites an issue's description according to rule parameters and saves it with the acting
 * identity and the rule id. Placeholders in the parameters are resolved first. The content is then
 * prepended, appended, used to replace the whole text, or placed between a pair of tags already
 * present in the description. A missing issue throws HttpNotFoundException.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Helpers;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions.Common;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Shared.Exceptions;
using System;
using System.Linq;
using System.Net.NetworkInformation;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions
{
    /// <summary>
    /// The flags are not exclusive. DoActionAsync gives InsertBefore priority over InsertAfter, and
    /// InsertAfter over ReplaceAll. InsertBetween overrides all of them when its tags are found.
    /// </summary>
    public class UpdateIssueDescriptionActionParams
    {
        public string Content { get; set; }
        public bool ReplaceAll { get; set; }
        public bool InsertBefore { get; set; }
        public bool InsertAfter { get; set; }
        public bool InsertBetween { get; set; }
        /// <summary>
        /// The tags are given unescaped and are matched in their HTML-escaped form.
        /// </summary>
        public string StartTag { get; set; }
        public string EndTag { get; set; }
    }

    public class UpdateIssueDescriptionAction : IssueAction, IRuleAction
    {
        private readonly ICallingUserService userService;
        protected UpdateIssueDescriptionActionParams _params { get; private set; }
        public bool IsQueuable { get; set; }

        public Task AddToQueueAsync()
        {
            return null;
        }

        public UpdateIssueDescriptionAction(Guid issueId, UpdateIssueDescriptionActionParams _params, DAOContext context, ICallingUserService userService,
            Guid? ruleId = null, Guid? actionId = null, Guid? workflowNodeId = null) : base(issueId, actionId, ruleId, workflowNodeId, context)
        {
            this._params = _params;
            this.userService = userService;
        }

        public async Task DoActionAsync()
        {
            var dataAccesResults = await context.IssueRepository.GetAsync(issueId);
            var issue = dataAccesResults.Data.FirstOrDefault();
            var prevDescription = string.Empty;
            if (issue != null)
            {
                // The resolved parameters replace the field, so a later run of the same instance
                // starts from the already-substituted values.
                _params = await ReplacePlaceholderFields(_params, context.UserLanguage);
                prevDescription = issue.Description ?? "";
                // With no flag set, the description stays unchanged; a null description is treated
                // as empty.
                var newdescription = _params.InsertBefore ? _params.Content + prevDescription : (_params.InsertAfter ? prevDescription + _params.Content : (_params.ReplaceAll ? _params.Content : prevDescription));
                if (_params.InsertBetween)
                {
                    // Tags are escaped so that a literal "<x>" matches the "&lt;x&gt;" text stored
                    // in the description.
                    var preparedStartTag = _params.StartTag.Replace("<", "&lt;").Replace(">", "&gt;");
                    var preparedEndTag = _params.EndTag.Replace("<", "&lt;").Replace(">", "&gt;");
                    // Find the start and end tags
                    int startTagIndex = prevDescription.IndexOf(preparedStartTag);
                    // Both searches start at the beginning of the description and take the first
                    // occurrence of each tag.
                    int endTagIndex = prevDescription.IndexOf(preparedEndTag);

                    // Check if both tags are found and the start tag index is less than the end tag index
                    if (startTagIndex != -1 && endTagIndex != -1 && startTagIndex < endTagIndex)
                    {
                        // Example: for "A&lt;x&gt;old&lt;/x&gt;B" with tags <x> and </x> and
                        // content "new", start is 1 and end is 13. Before is "A" and after is "B",
                        // giving "A&lt;x&gt;new&lt;/x&gt;B". If a tag is missing or the tags are
                        // out of order, the earlier choice stands.
                        startTagIndex += preparedStartTag.Length;
                        var beforevalue = prevDescription.Substring(0, startTagIndex- preparedStartTag.Length);
                        var aftervalue = prevDescription.Substring(endTagIndex+ preparedEndTag.Length);
                        newdescription = beforevalue + preparedStartTag + _params.Content + preparedEndTag + aftervalue;
                    }
                }

                prevDescription = newdescription;

                // Stores the result with the caller's identity id and the rule id that triggered
                // the action.
                await context.IssueRepository.EditIssueDescription(issueId, prevDescription, userService.IdentityId, ruleId);
            }
            else
            {
                throw new HttpNotFoundException($"Ticket with ID {issueId} does not exist!");
            }
        }
    }
}
