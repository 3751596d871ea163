/*
 * Decides whether the calling user is one of an issue's assignees, or the last one in its assignee
 * list, depending on which marker text the left operand contains. Assignee ids come from the
 * in-memory issue when it has no id yet, and from the repository otherwise. CheckCondition blocks
 * on CheckConditionAsync.
 */
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions.Common;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Shared;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions
{
    public class IssueAssigneeIsLoggedUserCondition : IssueCondition, ISubjectCondition
    {
        private DAOContext context;
        private ICallingUserService userService;
        public IssueAssigneeIsLoggedUserCondition(Issue issue, IssueAssigneeIsLoggedUserConditionParams _params, ICallingUserService userService, DAOContext context) : base(issue, _params.Operator, _params.LeftOperandValue)
        {
            this.context = context;
            this.userService = userService;
        }

        public bool CheckCondition()
        {
            return CheckConditionAsync().GetAwaiter().GetResult();
        }

        public async Task<bool> CheckConditionAsync()
        {
            List<Guid>? assigneePersonIds;

            // A default id is treated as an unsaved issue, whose assignees exist only on the
            // object itself.
            if (issue.Id == default)
            {
                assigneePersonIds = issue.AssigneePersons?.Select(x => x.Id).ToList(); // take the data from Issue as it's a new one
            }
            else
            {
                assigneePersonIds = await context.IssueRepository.GetIssueAssigneePersonIds(issue.Id);
            }

            // With no assignees, or when the caller is the system user, neither check can hold, so
            // the result is false; Last() below also relies on the list being non-empty.
            if(assigneePersonIds == null || ! assigneePersonIds.Any() || userService.UserIsSystem())
            {
                return false;
            }

            if(leftOperandValue.Contains("LoggedUser.IsLastIssueAssignee"))
            {
                // True only if the caller is the final entry in the list, in whatever order the
                // list was built or returned.
                return assigneePersonIds.Last() == userService.UserId;
            }

            if (leftOperandValue.Contains("LoggedUser.IsIssueAssignee"))
            {
                return assigneePersonIds.Any(x=>x == userService.UserId);
            }


            // A left operand with neither marker yields false.
            return false;
        }
    }
}
