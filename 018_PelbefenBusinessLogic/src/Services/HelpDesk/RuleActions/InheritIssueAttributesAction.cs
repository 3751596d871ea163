/*
 * Copies configured attributes from a related issue onto the current issue. DoActionAsync picks
 * the source issue by BaseIssueType. InheritIssueAttributes loads both issues with their attribute
 * values and relations, and IssueAttributeService.InheritAttributes applies the
 * InheritedAttributes list to the target. The target issue, its relations and their attribute
 * values are then written back and committed once, after which the target issue id is passed to
 * IssueUserAccessService.AddIssueToQueue.
 */
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.HelpDesk.Services;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions.Common;
using Pelbefen.BusinessLogic.Services.HelpDesk.Issues;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Domain.Entities.HelpDdesk;
using Newtonsoft.Json;
using System;
using System.Linq;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions
{
    /// <summary>
    /// BaseIssueType picks the source issue: 0 is the first parent, 1 the last parent, 2 the first
    /// child and 3 the last child.
    /// </summary>
    public class InheritIssueAttributesActionParams
    {
        public bool IsQueuable { get; set; }
        public int BaseIssueType { get; set; }
        public List<InheritedAttribute> InheritedAttributes { get; set; }
    }

    public class InheritIssueAttributesAction : IssueAction, IRuleAction
    {
        public InheritIssueAttributesAction(Guid issueId, InheritIssueAttributesActionParams _params, DAOContext context,
            ICallingUserService callingUserService, System.IServiceProvider serviceProvider, Guid ruleActionId, Guid? ruleId, Guid? workflowNodeId = null
            ) : base(issueId, ruleActionId, ruleId, workflowNodeId, context)
        {
            this._params = _params;
            this.IsQueuable = _params.IsQueuable;
            this.callingUserService = callingUserService;
            this.serviceProvider = serviceProvider;
        }

        public bool IsQueuable { get; set; }
        private readonly ICallingUserService callingUserService;
        private readonly System.IServiceProvider serviceProvider;

        protected InheritIssueAttributesActionParams _params { get; private set; }

        public Task AddToQueueAsync()
        {
            return base.AddToQueueAsync(JsonConvert.SerializeObject(_params), default);
        }

        public async Task DoActionAsync()
        {
            Guid? baseIssueId = null;

            // Any other type leaves baseIssueId null. In that case the action ends without
            // changes, as it also does when the issue has no relation of the chosen kind.
            switch (_params.BaseIssueType)
            {

                case 0:
                    baseIssueId = await context.IssueRepository.GetFirstAssignedParentIssue(issueId);
                    break;
                case 1:
                    baseIssueId = await context.IssueRepository.GetLastAssignedParentIssue(issueId);
                    break;
                case 2:
                    baseIssueId = await context.IssueRepository.GetFirstAssignedChildIssue(issueId);
                    break;
                case 3:
                    baseIssueId = await context.IssueRepository.GetLastAssignedChildIssue(issueId);
                    break;
            }

            if (!baseIssueId.HasValue)
            {
                return;
            }

            await InheritIssueAttributes(baseIssueId.Value);
        }

        private async Task InheritIssueAttributes(Guid baseIssueId)
        {
            // Both issues are read without tracking, and their collections are filled by separate
            // queries. This is why every change made in memory is written back explicitly further
            // down.
            var result = await context.IssueRepository.GetAsNoTrackingAsync(baseIssueId);
            Issue baseIssue = result.Data.FirstOrDefault();
            baseIssue.AttributeValues = (await context.IssueAttributeValue.GetAllForIssue(baseIssueId)).Data;
            baseIssue.IssueRelationIssue = (await context.IssueRelationRepository.GetAllForIssueWithAttributeValuesAsync(baseIssueId)).Data;

            result = await context.IssueRepository.GetAsNoTrackingAsync(issueId);
            Issue inheritanceIssue = result.Data.FirstOrDefault();
            inheritanceIssue.AttributeValues = (await context.IssueAttributeValue.GetAllForIssue(issueId)).Data;
            inheritanceIssue.IssueRelationIssue = (await context.IssueRelationRepository.GetAllForIssueWithAttributeValuesAsync(issueId)).Data;

            // InheritAttributes always receives a non-null list. With an empty list, the writes
            // and the commit below still run.
            if (_params.InheritedAttributes == null)
            {
                _params.InheritedAttributes = new List<InheritedAttribute>();
            }

            await new IssueAttributeService(context).InheritAttributes(inheritanceIssue, baseIssue, _params.InheritedAttributes);

            await context.IssueRepository.EditAsync(inheritanceIssue);

            // Relations are matched by Id: ids not yet stored are added and the others are edited,
            // so new and existing relations of the target are saved in one pass.
            foreach (var issueRelation in inheritanceIssue.IssueRelationIssue)
            {
                if (!(await context.IssueRelationRepository.Exists(issueRelation.Id)))
                {
                    await context.IssueRelationRepository.AddAsync(issueRelation);
                }
                else
                {
                    await context.IssueRelationRepository.EditAsync(issueRelation);
                }

                if (issueRelation.AttributeValues != null && issueRelation.AttributeValues.Any())
                {
                    foreach (var aValue in issueRelation.AttributeValues)
                    {
                        // A new relation attribute value is linked to its relation through
                        // ParentId before it is added. An existing value is edited as it is.
                        if (!(await context.IssueRelationAttributeValueRepository.Exists(aValue.Id)))
                        {
                            aValue.ParentId = issueRelation.Id;
                            await context.IssueRelationAttributeValueRepository.AddAsync(aValue);
                        }
                        else
                        {
                            await context.IssueRelationAttributeValueRepository.EditAsync(aValue);
                        }
                    }
                }
            }

            // One commit covers the issue, its relations and their values, and the queue call runs
            // only after it.
            await context.CommitAsync();

            await new IssueUserAccessService(context).AddIssueToQueue(inheritanceIssue.Id);
        }
    }
}
