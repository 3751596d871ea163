/*
 * Creates and runs product installation requests for the author of an issue. AddToQueueAsync calls
 * GetRequestBodyList, which collects task template ids from the products listed in the parameters
 * and, if requested, from the products linked to the issue. It writes one queue row per template,
 * each holding a serialized ITMActionParams whose RequestBody is a single InstallApplicationParams
 * JSON. DoActionWithResultAsync sends _params.RequestBody through a HelixApiClient to
 * AddAgentToTaskTemplate.
 */
using System.Threading.Tasks;
using Pelbefen.BusinessLogic.Extensions.Services;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions.Common;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Utilities;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions;

public class InstallProductsAction : ITMBaseAction
{
    // constructor
    public InstallProductsAction(Guid subjectId, InstallProductsActionParams _params, DAOContext context, Guid ruleActionId, Guid? ruleId) : base(subjectId, _params, context, ruleActionId, ruleId)
    {
        this._params = _params;
    }


    /// <summary>
    /// Every row copies its code, name, module and retry setting from the rule action definition.
    /// RuleActionId must match a definition, because actionDefinition is read without a null check.
    /// </summary>
    public override async Task AddToQueueAsync()
    {
        var actionDefinitionRes = await context.RuleActionDefinitionRepository.GetAsync(RuleActionId);
        RuleActionDefinition actionDefinition = actionDefinitionRes.Data.FirstOrDefault();

        var requestList = await GetRequestBodyList();
        foreach (var request in requestList)
        {
            // Each row starts with Status 0 and WithResult true. RuleDefinitionId may be null when
            // the action was not started by a rule.
            RuleActionQueue queueItem = new RuleActionQueue
            {
                Id = Guid.NewGuid(),
                RuleActionDefinitionId = actionDefinition.Id,
                ActionCode = actionDefinition.ActionCode,
                Name = actionDefinition.Name,
                Module = actionDefinition.Module,
                Status = 0,
                WithResult = true,
                RepeatInErrorCase = actionDefinition.RepeatInErrorCase,
                CreatedDate = DateTime.UtcNow,
                RuleDefinitionId = RuleId
            };

            // Each row carries only IsQueuable and its own request body, so one queue row installs
            // exactly one template.
            queueItem.Parameters = Newtonsoft.Json.JsonConvert.SerializeObject(new ITMActionParams
            {
                IsQueuable = _params.IsQueuable,
                RequestBody = request
            });

            await context.RuleActionQueueRepository.AddAsync(queueItem);
            // The commit runs inside the loop, so each row is saved separately. If a later row
            // fails, the rows before it stay committed.
            await context.CommitAsync();
        }
    }

    public async Task<List<string>> GetRequestBodyList()
    {
        List<string> result = [];

        // If the issue author has no ITM agent id, 0 is used in every request.
        int agentId = await context.IssueRepository.GetIssueAuthorITMAgentId(this.subjectId) ?? 0;
        List<int> templateIds = [];
        
        // products directly defined in action params
        var p = (InstallProductsActionParams)_params;
        // Ids from both sources are appended without removing duplicates. A product that is both
        // listed and linked to the issue yields two requests.
        if (p.ProductIds != null && p.ProductIds.Count > 0)
            templateIds.AddRange(await context.ProductRepository.GetTaskTemplateDefinitionITMIdsByProducts(p.ProductIds));

        // products associated with the issue
        if (p.ProductsAssociatedWithIssue)
            templateIds.AddRange(await context.IssueRepository.GetTaskTemplateDefinitionITMIdsAssociatedProducts(this.subjectId));

        // build request bodies for each product
        foreach (var templateId in templateIds)
        {
            // One body is built per template id, all with the same agentId. For example, two
            // listed products plus one issue-linked product give three bodies and three queue
            // rows.
            result.Add(Newtonsoft.Json.JsonConvert.SerializeObject(new InstallApplicationParams(agentId, templateId)));
        }

        return result;
    }

    /// <summary>
    /// This path discards the response string that DoActionWithResultAsync returns.
    /// </summary>
    public async override Task DoActionAsync()
    {
        await DoActionWithResultAsync();
    }
    public async override Task<string> DoActionWithResultAsync()
    {
        // The client is disposed when the method returns, after the API call has completed.
        using var client = await HelixApiClient.CreateDefaultAsync(context);

        return await client.AddAgentToTaskTemplate(_params.RequestBody);
    }
}
