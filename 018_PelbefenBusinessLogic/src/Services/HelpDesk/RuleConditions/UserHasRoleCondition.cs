/*
 * Decides whether the calling user holds any of a configured set of roles. The params read the
 * role ids from JSON, and the condition asks ICallingUserService about each id in turn.
 */
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions.Common;
using Pelbefen.BusinessLogic.Services.HelpDesk.Rules;
using System;
using System.Collections.Generic;


using Newtonsoft.Json;
using System.Linq;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions
{
    public class UserHasRoleConditionParams : ConditionParams
    {
        public List<Guid> RoleIds { get; set; }

        public UserHasRoleConditionParams()
        {
        }

        /// <summary>
        /// Copies the base fields, then parses RightOperandValue as JSON of this type and keeps its
        /// RoleIds.
        /// </summary>
        public UserHasRoleConditionParams(ConditionParams c) : base(c)
        {
            var _params = JsonConvert.DeserializeObject<UserHasRoleConditionParams>(c.RightOperandValue);
            RoleIds = _params.RoleIds;
        }

        public UserHasRoleConditionParams(string conditionString)
        {
            var _params = JsonConvert.DeserializeObject<UserHasRoleConditionParams>(conditionString);
            RoleIds = _params.RoleIds;
        }
    }

    public class UserHasRoleConditionCondition : SubjectCondition, ISubjectCondition
    {
        private readonly ICallingUserService callingUserService;
        private readonly List<Guid> requiredRoleIds;
        public List<Guid> roleIds { get; private set; }

        public UserHasRoleConditionCondition(UserHasRoleConditionParams _params, ICallingUserService callingUserService, List<Guid> requiredRoleIds) : base(null, _params.Operator, _params.LeftOperandValue)
        {
            this.roleIds = _params.RoleIds;
            this.callingUserService = callingUserService;
            this.requiredRoleIds = requiredRoleIds;
        }

        public bool CheckCondition()
        {
            // Without configured role ids, both operators give false.
            if (roleIds == null) return false;
            if (_operator.ToUpper() == "IN")
                return roleIds.Any(r => callingUserService.UserHasRole(r.ToString()));
            if (_operator.ToUpper() == "NOT IN")
                return !roleIds.Any(r => callingUserService.UserHasRole(r.ToString()));
            return false;
        }
    }
}
