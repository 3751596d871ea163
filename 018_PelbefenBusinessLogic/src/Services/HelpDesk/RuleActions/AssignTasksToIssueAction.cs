/*
 * Creates a checklist item on the issue from each task template in the parameters, copying its
 * title, description and colours. Each new item is linked to the issue through an IssueRelation.
 * New items are numbered after the issue's current last order index, and everything is committed
 * once at the end.
 */
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions.Common;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Domain.Entities.IssueChecklistItems;
using Pelbefen.Shared.Common;
using Pelbefen.Shared.Exceptions;
using Pelbefen.Utilities.DataQueries;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Pelbefen.Domain.Entities.HelpDesk;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions
{
    public class AssignTasksToIssueActionParams
    {
        public List<Guid> TaskTemplateIds { get; set; }
    }

    public class AssignTasksToIssueAction : IssueAction, IRuleAction
    {
        protected AssignTasksToIssueActionParams _params { get; private set; }


        /// <summary>
        /// Built without rule, action or workflow-node ids.
        /// </summary>
        public AssignTasksToIssueAction(Guid issueId,AssignTasksToIssueActionParams _params, DAOContext context):base(issueId, context) 
        {
            this._params = _params;
        }

        public bool IsQueuable { get; set; }

        public Task AddToQueueAsync()
        {
            return null;
        }

        public async Task DoActionAsync()
        {
            // Numbering continues from the issue's highest existing order index. A template that
            // is not found is skipped without using up a number, so with a last index of 4 and
            // templates [T1, missing, T2], T1 gets 5 and T2 gets 6.
            int index = await context.IssueChecklistItemRepository.GetLastTaskOrderIndexForIssue(issueId);
            var newIndex = index;
            foreach (var templateId in _params.TaskTemplateIds)
            {
                var template = (await context.IssueChecklistItemTemplateRepository.GetAsync(templateId)).Data.FirstOrDefault();
                if(template != null)
                {
                    index = newIndex + 1;
                    newIndex = index;
                    var checklistItem = new IssueChecklistItem();
                    checklistItem.Title = template.Title;
                    checklistItem.Description = template.Description;
                    checklistItem.CreatedDate = DateTime.UtcNow;
                    checklistItem.BackgroundColor = template.BackgroundColor;
                    checklistItem.ForegroundColor = template.ForegroundColor;
                    checklistItem.OrderIndex = newIndex;
                    // The id is assigned here, before saving, because the relation below must
                    // refer to it.
                    checklistItem.Id = Guid.NewGuid();

                    IssueRelation taskIssueRelation = new IssueRelation();
                    taskIssueRelation.TaskId = checklistItem.Id;
                    taskIssueRelation.IssueId = issueId;
                    taskIssueRelation.CreatedDate = DateTime.UtcNow;

                    await context.IssueChecklistItemRepository.AddAsync(checklistItem);
                    await context.IssueRelationRepository.AddAsync(taskIssueRelation);

                }

             
            }
            // Runs even when no template was found.
            await context.CommitAsync();
        }

     
    }
}
