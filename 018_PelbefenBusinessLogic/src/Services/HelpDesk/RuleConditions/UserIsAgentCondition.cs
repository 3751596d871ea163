/*
 * Matches the calling user by agent status. The flag read from JSON is compared with what
 * ICallingUserService reports, and the operator plays no part.
 */
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions.Common;
using Pelbefen.BusinessLogic.Services.HelpDesk.Rules;
using System;
using System.Collections.Generic;


using Newtonsoft.Json;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions
{
    public class UserIsAgentConditionParams : ConditionParams
    {
        public bool UserIsAgent { get; set; }

        /// <summary>
        /// Json.NET creates instances through this parameterless constructor when the other
        /// constructors deserialize their JSON.
        /// </summary>
        public UserIsAgentConditionParams()
        {
        }

        /// <summary>
        /// Copies the base fields, then parses RightOperandValue as JSON of this type and keeps its
        /// UserIsAgent flag.
        /// </summary>
        public UserIsAgentConditionParams(ConditionParams c) : base(c)
        {
            var _params = JsonConvert.DeserializeObject<UserIsAgentConditionParams>(c.RightOperandValue);
            UserIsAgent = _params.UserIsAgent;
        }

        public UserIsAgentConditionParams(string conditionString)
        {
            var _params = JsonConvert.DeserializeObject<UserIsAgentConditionParams>(conditionString);
            UserIsAgent = _params.UserIsAgent;
        }
    }

    public class UserIsAgentCondition : SubjectCondition, ISubjectCondition
    {
        private readonly UserIsAgentConditionParams _params;
        private readonly ICallingUserService callingUserService;
        public List<Guid> roleIds { get; private set; }

        public UserIsAgentCondition(UserIsAgentConditionParams _params, ICallingUserService callingUserService) : base(null, _params.Operator, _params.LeftOperandValue)
        {
            this._params = _params;
            this.callingUserService = callingUserService;
        }

        public bool CheckCondition()
        {
            // A true flag selects agents and a false flag selects non-agents. A non-agent checked
            // against a false flag gives false == false, so the result is true.
            return callingUserService.UserIsAgent() == this._params.UserIsAgent;
        }
    }
}
