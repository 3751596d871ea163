/*
 * Decides whether the calling user belongs to any of a configured set of organizations.
 * UserFromOrganizationConditionParams reads the organization ids from JSON.
 * UserFromOrganizationCondition compares those ids with the caller's organization ids, which its
 * creator passes in already loaded.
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
    public class UserFromOrganizationConditionParams : ConditionParams
    {
        public List<Guid> OrganizationIds { get; set; }

        public UserFromOrganizationConditionParams()
        {
        }

        /// <summary>
        /// Copies the shared condition fields from c, then parses c.RightOperandValue as JSON of
        /// this same type and keeps only its OrganizationIds.
        /// </summary>
        public UserFromOrganizationConditionParams(ConditionParams c) :base(c)
        {
            var _params = JsonConvert.DeserializeObject<UserFromOrganizationConditionParams>(c.RightOperandValue);
            OrganizationIds = _params.OrganizationIds;
        }

        /// <summary>
        /// Reads the whole string as JSON of this type and takes only OrganizationIds from it.
        /// </summary>
        public UserFromOrganizationConditionParams(string conditionString)
        {
            var _params = JsonConvert.DeserializeObject<UserFromOrganizationConditionParams>(conditionString);
            OrganizationIds = _params.OrganizationIds;
        }

    }

    public class UserFromOrganizationCondition : SubjectCondition, ISubjectCondition
    {
        private readonly ICallingUserService callingUserService;
        private readonly List<Guid> callingUserOrganizationIds;
        List<Guid> organizationIds;
        public UserFromOrganizationCondition(UserFromOrganizationConditionParams _params, ICallingUserService callingUserService, List<Guid> callingUserOrganizationIds) : base(null, _params.Operator, _params.LeftOperandValue)
        {
            this.organizationIds = _params.OrganizationIds;
            this.callingUserService = callingUserService;
            this.callingUserOrganizationIds = callingUserOrganizationIds;

        }

        /// <summary>
        /// The operator is compared case-insensitively. "IN" is true when at least one configured
        /// id is among the caller's ids: configured {A, B} against caller {B, C} gives true. "NOT
        /// IN" is its exact negation, and any other operator gives false.
        /// </summary>
        public bool CheckCondition()
        {
            if (_operator.ToUpper() == "IN")
                return organizationIds.Any(r => callingUserOrganizationIds.Contains(r));
            if (_operator.ToUpper() == "NOT IN")
                return !organizationIds.Any(r => callingUserOrganizationIds.Contains(r));

            return false;
        }

    }
}
