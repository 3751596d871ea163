/*
 * Carries the right-hand settings of a service-company condition, a list of organization IDs and a
 * not-assigned flag, read from the JSON stored in RightOperandValue.
 */
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Services.HelpDesk.Rules;
using System;
using System.Collections.Generic;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions
{
    public class IssueServiceCompanyConditionParams : ConditionParams
    {
        public List<Guid> OrganizationIds { get; set; }
        public bool IsNotAssigned { get; set; }

        public IssueServiceCompanyConditionParams() : base() { }
        public IssueServiceCompanyConditionParams(ConditionParams c) : base(c)
        {
            // The JSON is deserialized into this same type and only the two properties are taken.
            this.OrganizationIds = JsonConvert.DeserializeObject<IssueServiceCompanyConditionParams>(c.RightOperandValue).OrganizationIds;
            this.IsNotAssigned = JsonConvert.DeserializeObject<IssueServiceCompanyConditionParams>(c.RightOperandValue).IsNotAssigned;
        }
    }
}
