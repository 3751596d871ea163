/*
 * Matches the calling user by whether they have subordinates. The params read a single flag from
 * JSON. CheckCondition asks the person repository on the DAOContext and compares its answer with
 * that flag: true selects users with subordinates, false selects users without, and the operator
 * is not consulted.
 */
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions.Common;
using Pelbefen.BusinessLogic.Services.HelpDesk.Rules;
using Pelbefen.DataAccess.Core.Context;
using System;
using System.Collections.Generic;


using Newtonsoft.Json;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions
{
    public class UserHasSubordinatesConditionParams : ConditionParams
    {
        public bool UserHasSubordinates { get; set; }

        public UserHasSubordinatesConditionParams()
        {
        }

        /// <summary>
        /// Copies the base fields, then parses RightOperandValue as JSON of this type and keeps its
        /// flag.
        /// </summary>
        public UserHasSubordinatesConditionParams(ConditionParams c) : base(c)
        {
            var _params = JsonConvert.DeserializeObject<UserHasSubordinatesConditionParams>(c.RightOperandValue);
            UserHasSubordinates = _params.UserHasSubordinates;
        }

        public UserHasSubordinatesConditionParams(string conditionString)
        {
            var _params = JsonConvert.DeserializeObject<UserHasSubordinatesConditionParams>(conditionString);
            UserHasSubordinates = _params.UserHasSubordinates;
        }
    }

    public class UserHasSubordinatesCondition : SubjectCondition, ISubjectCondition
    {
        private readonly UserHasSubordinatesConditionParams _params;
        private readonly ICallingUserService callingUserService;
        private readonly DAOContext context;
        public List<Guid> roleIds { get; private set; }

        public UserHasSubordinatesCondition(UserHasSubordinatesConditionParams _params, ICallingUserService callingUserService, DAOContext context) : base(null, _params.Operator, _params.LeftOperandValue)
        {
            this._params = _params;
            this.callingUserService = callingUserService;
            this.context = context;
        }

        public bool CheckCondition()
        {
            // With the flag false and a user who has two subordinates, the repository reports
            // true, the equality fails and the condition is false.
            return context.PersonDAORepository.HasSubordinates(callingUserService.UserId) == this._params.UserHasSubordinates;
        }
    }
}
