/*
 * Tests whether the calling person belongs to any company in a configured list. The params class
 * reads the company names from JSON. The condition captures the person's non-null organization
 * company names at construction and checks them for overlap using IN or NOT IN.
 */
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions.Common;
using Pelbefen.BusinessLogic.Services.HelpDesk.Rules;
using Pelbefen.Domain.Entities.Users;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions
{
    public class UserFromCompanyConditionParams : ConditionParams
    {
        public List<string> Companies { get; set; }

        public UserFromCompanyConditionParams() { }
        public UserFromCompanyConditionParams(ConditionParams c) : base(c)
        {
            this.Companies = JsonConvert.DeserializeObject<UserFromCompanyConditionParams>(c.RightOperandValue).Companies;
        }
        public UserFromCompanyConditionParams(string conditionString)
        {
            this.Companies = JsonConvert.DeserializeObject<UserFromCompanyConditionParams>(conditionString).Companies;
        }
    }
    public class UserFromCompanyCondition : SubjectCondition, ISubjectCondition
    {
        private readonly List<string> companies;
        private readonly List<string> callingUserCompanies;
        public UserFromCompanyCondition(
            UserFromCompanyConditionParams _params,
            ICallingUserService callingUserService,
            Person person) : base(null, _params.Operator, _params.LeftOperandValue)
        {
            this.companies = _params.Companies;
            // Captured once here, so CheckCondition does not see later changes to the person.
            this.callingUserCompanies = person.OrganizationPerson.Select(x => x.Company).Where(x => x != null).ToList();
        }
        public bool CheckCondition()
        {
            if (_operator.ToUpper() == "IN")
            {
                // Names must match exactly, case included. With companies [A, B] and a user in B,
                // IN is true and NOT IN is false.
                return companies.Any(r => callingUserCompanies.Contains(r));
            }
            else if (_operator.ToUpper() == "NOT IN")
            {
                return !companies.Any(r => callingUserCompanies.Contains(r));
            }
            // Operators are upper-cased before comparison; anything but IN or NOT IN yields false.
            return false;
        }
    }
}
