/*
 * Tests whether the calling user belongs to any of a set of conditional groups. The params class
 * reads the group ids from JSON. On each check, the condition loads the user's group memberships
 * by identity id from the data context and looks for any shared id.
 */
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions.Common;
using Pelbefen.BusinessLogic.Services.HelpDesk.Rules;
using Pelbefen.DataAccess.Core.Context;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions
{
    public class UserFromConditionalGroupConditionParams : ConditionParams
    {
        public List<Guid> ConditionalGroupIds { get; set; }

        public UserFromConditionalGroupConditionParams() { }
        public UserFromConditionalGroupConditionParams(ConditionParams c) : base(c)
        {
            this.ConditionalGroupIds = JsonConvert.DeserializeObject<UserFromConditionalGroupConditionParams>(c.RightOperandValue).ConditionalGroupIds;
        }
    }
    public class UserFromConditionalGroupCondition : SubjectCondition, ISubjectCondition
    {
        private readonly ICallingUserService callingUserService;
        private readonly DAOContext dAOContext;
        private readonly List<Guid> conditionalGroupIds;
        public UserFromConditionalGroupCondition(
            UserFromConditionalGroupConditionParams _params,
            ICallingUserService callingUserService,
            DAOContext dAOContext) :
            base(null, _params.Operator, _params.LeftOperandValue)
        {
            this.conditionalGroupIds = _params.ConditionalGroupIds;
            this.callingUserService = callingUserService;
            this.dAOContext = dAOContext;
        }

        public bool CheckCondition()
        {
            var callingUserIdentityId = this.callingUserService.IdentityId.GetValueOrDefault();
            // Runs the repository call synchronously and blocks until the memberships are loaded;
            // the lookup repeats on every CheckCondition call.
            var userConditionalGroups = dAOContext.UserConcreteGroupRepository.GetAllByUserIdentityAsync(callingUserIdentityId)
                .GetAwaiter().GetResult().Data;
            var userConditionalGroupIds = userConditionalGroups.Select(x => x.UserConditionalGroupId).ToList();
            if (_operator.ToUpper() == "IN")
            {
                // True when at least one configured id appears among the user's group ids. An
                // empty configured list makes IN false and NOT IN true.
                return conditionalGroupIds.Any(r => userConditionalGroupIds.Contains(r));
            }
            else if (_operator.ToUpper() == "NOT IN")
            {
                return !conditionalGroupIds.Any(r => userConditionalGroupIds.Contains(r));
            }
            // Operators are matched after upper-casing; any other operator yields false.
            return false;
        }
    }
}
