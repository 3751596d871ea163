/*
 * Decides whether any job title of the logged-in person contains one of the configured phrases,
 * checking one title per organization membership. The params hold the phrases read from JSON. The
 * condition receives the Person already loaded and checks each OrganizationPerson.JobTitle.
 */
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions.Common;
using Pelbefen.BusinessLogic.Services.HelpDesk.Rules;
using Pelbefen.Domain.Entities.Users;
using System;
using System.Collections.Generic;


using Newtonsoft.Json;
using System.Linq;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions
{
    public class UserHasJobTitleConditionParams : ConditionParams
    {
        public List<string> JobTitles { get; set; }

        public UserHasJobTitleConditionParams()
        {
        }

        /// <summary>
        /// Copies the base fields, then parses RightOperandValue as JSON of this type and keeps its
        /// JobTitles.
        /// </summary>
        public UserHasJobTitleConditionParams(ConditionParams c) : base(c)
        {
            var _params = JsonConvert.DeserializeObject<UserHasJobTitleConditionParams>(c.RightOperandValue);
            JobTitles = _params.JobTitles;
        }

        public UserHasJobTitleConditionParams(string conditionString)
        {
            var _params = JsonConvert.DeserializeObject<UserHasJobTitleConditionParams>(conditionString);
            JobTitles = _params.JobTitles;
        }
    }

    public class UserHasJobTitleConditionCondition : SubjectCondition, ISubjectCondition
    {
        private readonly ICallingUserService callingUserService;
        private readonly Person loggedUser;
        public List<string> jobTitles { get; private set; }

        public UserHasJobTitleConditionCondition(UserHasJobTitleConditionParams _params, ICallingUserService callingUserService, Person loggedUser) : base(null, _params.Operator, _params.LeftOperandValue)
        {
            this.jobTitles = _params.JobTitles;
            this.loggedUser = loggedUser;
            this.callingUserService = callingUserService;
        }

        public bool CheckCondition()
        {
            // A missing list gives false for both operators.
            if (jobTitles == null) return false;
            if (_operator.ToUpper() == "IN")
                return jobTitles.Where(x => !String.IsNullOrWhiteSpace(x)).Any(r => loggedUser.OrganizationPerson.Any(op => op.JobTitle?.Contains(r, StringComparison.InvariantCultureIgnoreCase) ?? false));
            if (_operator.ToUpper() == "NOT IN")
                return !jobTitles.Where(x => !String.IsNullOrWhiteSpace(x)).Any(r => loggedUser.OrganizationPerson.Any(op => op.JobTitle?.Contains(r, StringComparison.InvariantCultureIgnoreCase) ?? false));
            return false;
        }
    }
}
