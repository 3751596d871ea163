/*
 * Decides whether the user making the current call is, or is not, in a configured list of user
 * ids. The params object can be built from a ConditionParams, taking the list from the
 * RightOperandValue JSON, or straight from a JSON string. The condition passes null as the subject
 * to its base and reads the user id from ICallingUserService each time CheckCondition runs.
 */
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions.Common;
using Pelbefen.BusinessLogic.Services.HelpDesk.Rules;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.Core.Documents;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions
{
    public class HasUserConditionParams : ConditionParams
    {
        public List<Guid> UserIds { get; set; }

        public HasUserConditionParams()
        {
        }

        public HasUserConditionParams(ConditionParams c) : base(c)
        {
            var thisObject = Newtonsoft.Json.JsonConvert.DeserializeObject<HasUserConditionParams>(c.RightOperandValue);
            UserIds = thisObject.UserIds;
        }

        /// <summary>
        /// Only UserIds is set from the JSON; unlike the ConditionParams overload, nothing is
        /// copied into the inherited fields here.
        /// </summary>
        public HasUserConditionParams(string conditionString)
        {
            var thisObject = Newtonsoft.Json.JsonConvert.DeserializeObject<HasUserConditionParams>(conditionString);
            UserIds = thisObject.UserIds;
        }
    }

    public class HasUserCondition : SubjectCondition, ISubjectCondition
    {
        private readonly ICallingUserService callingUserService;

        public List<Guid> userIds { get; private set; }

        public HasUserCondition(HasUserConditionParams _params,
          ICallingUserService callingUserService
           ) : base(null, _params.Operator, _params.LeftOperandValue)
        {
            userIds = _params.UserIds;
            this.callingUserService = callingUserService;
        }

        public bool CheckCondition()
        {
            // The operator is upper-cased before comparison, and an unrecognised operator gives
            // false.
            if (_operator.ToUpper() == "IN")
            {
                return userIds.Contains(callingUserService.UserId);
            }
            else if (_operator.ToUpper() == "NOT IN")
            {
                return !userIds.Contains(callingUserService.UserId);
            }

            return false;
        }
    }
}
