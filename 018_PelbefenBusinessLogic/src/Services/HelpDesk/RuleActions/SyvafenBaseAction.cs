/*
 * Base for rule actions that exchange SOAP text with an external endpoint through
 * SyvafenApiClient. A subclass supplies the envelope through GetRequestBody. AddToQueueAsync calls
 * it and stores the text, with the queuable flag, as serialized SyvafenActionParams on a scheduled
 * RuleActionQueue row. DoActionWithResultAsync sends whatever body _params holds. When the reply
 * carries the success marker and a key starting with IC, it saves that key on the issue.
 */
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Extensions.Services;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions.Common;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Domain.Entities.Organizations;
using Pelbefen.Domain.Entities.Users;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Xml;
using Pelbefen.Shared;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions
{
    /// <summary>
    /// Serialized into RuleActionQueue.Parameters. RequestBody must already hold the finished
    /// envelope when DoActionWithResultAsync runs, because that method sends it as is.
    /// </summary>
    public class SyvafenActionParams
    {
        public string RequestBody { get; set; }
        public bool IsQueuable { get; set; }
    }

    public abstract class SyvafenBaseAction : IssueAction, IRuleAction<string>
    {
        protected SyvafenActionParams _params { get; set; }
        protected Guid RuleActionId { get; set; }
        protected Guid? RuleId { get; set; }
        public bool IsQueuable { get; set; }

        /// <summary>
        /// IsQueuable is copied once here. AddToQueueAsync serializes _params.IsQueuable, not the
        /// property, so later changes to the property are not queued.
        /// </summary>
        public SyvafenBaseAction(Guid issueId, SyvafenActionParams _params, DAOContext context, Guid ruleActionId, Guid? ruleId) : base(issueId, context)
        {
            this._params = _params;
            IsQueuable = _params.IsQueuable;
            RuleActionId = ruleActionId;
            RuleId = ruleId;
        }

        /// <summary>
        /// The queue row takes its code, name, module and result flag from the rule action
        /// definition found by RuleActionId. It starts with status Scheduled and a UTC creation
        /// time. The request body is generated now and embedded, then the row is added and
        /// committed.
        /// </summary>
        public async Task AddToQueueAsync()
        {
            var definition = (await context.RuleActionDefinitionRepository.GetAsync(RuleActionId)).Data.FirstOrDefault();

            var actionOnQueue = new RuleActionQueue()
            {
                Id = Guid.NewGuid(),
                RuleActionDefinitionId = definition.Id,
                ActionCode = definition.ActionCode,
                Name = definition.Name,
                Module = definition.Module,
                IssueId = issueId,
                Status = (int)ActionExecutionStatusEnum.Scheduled,
                WithResult = definition.WithResult,
                CreatedDate = DateTime.UtcNow,
                RuleDefinitionId = RuleId,
                Parameters = JsonConvert.SerializeObject(
                    new SyvafenActionParams()
                    {
                        IsQueuable = _params.IsQueuable,
                        RequestBody = await GetRequestBody()
                    })
            };

            await context.RuleActionQueueRepository.AddAsync(actionOnQueue);

            await context.CommitAsync();
        }

        public async Task DoActionAsync()
        {
            await DoActionWithResultAsync();
        }

        public async Task<string> DoActionWithResultAsync()
        {
            // A client is created on every call through CreateDefaultAsync with this context, and
            // the using declaration disposes it when the method ends.
            using var client = await SyvafenApiClient.CreateDefaultAsync(context);

            var result = await client.SendAsync(_params.RequestBody);

            var inxertSuccessfullyString = "DODANO REKORD INTEGRACJA - KOMUNIKACJA";
            // Only the response is upper-cased; the marker is already upper-case, so the check
            // ignores the response's letter case.
            if (result.ToUpper().Contains(inxertSuccessfullyString))
            {
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.LoadXml(result);
                // Reads the text under the first child of the first element named keys. For a
                // reply containing <keys><id>IC1</id></keys> this gives 'IC1'. The
                // null-conditional operators give null when those children are missing.
                var idMc = xmlDoc.GetElementsByTagName("keys")[0].FirstChild?.FirstChild?.InnerText;

                // Only a non-empty key starting with 'IC' is saved, through a repository method
                // that commits on its own.
                if (!string.IsNullOrEmpty(idMc) && idMc.StartsWith("IC"))
                {
                    await context.IssueRepository.EditIssueExternalKeyTemporaryWithCommit(issueId, idMc);
                }
            }

            // The raw response is returned whether or not the marker or a key was found.
            return result;
        }

        public abstract Task<string> GetRequestBody();

        protected string DateTimeToString(DateTime v)
        {
            // Produces yyyy-MM-ddTHH:mm:ss followed by a fixed +00:00 suffix. The value itself is
            // not converted before formatting.
            return v.ToString("yyyy-MM-dd") +"T"+ v.ToString("HH:mm:ss") + "+00:00";
        }

        protected string ConcatenateContactForId(Person reporter, OrganizationPerson reporterOrg)
        {
            // Each part falls back to '?' on its own. A null reporter and a null organization link
            // give '?, ?, ?'.
            var lastName = (reporter != null && !string.IsNullOrEmpty(reporter.LastName)) ? reporter.LastName : "?";
            var firstName = (reporter != null && !string.IsNullOrEmpty(reporter.FirstName)) ? reporter.FirstName : "?";
            var department= (reporterOrg != null && !string.IsNullOrEmpty(reporterOrg.Department)) ? reporterOrg.Department : "?";
            return $"{lastName}, {firstName}, {department}";
        }

        protected string ReplaceEmptyStringToQuestionMark(string v)
        {
            // Null or empty text becomes '?'. Whitespace-only text is returned unchanged.
            if(string.IsNullOrEmpty(v)) return "?";
            return v;
        }
    }
}
