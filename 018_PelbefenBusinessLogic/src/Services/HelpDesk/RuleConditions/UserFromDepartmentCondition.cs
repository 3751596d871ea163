/*
 * Tests whether the logged-in person works in any department from a configured list. The params
 * class reads department names from JSON, taken from a rule's right operand or from a raw string.
 * The condition checks each of the person's organization entries for a department that contains
 * one of those names.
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
    public class UserFromDepartmentConditionParams : ConditionParams
    {
        public List<string> Departments { get; set; }

        public UserFromDepartmentConditionParams() { }
        public UserFromDepartmentConditionParams(ConditionParams c) : base(c)
        {
            this.Departments = JsonConvert.DeserializeObject<UserFromDepartmentConditionParams>(c.RightOperandValue).Departments;
        }
        public UserFromDepartmentConditionParams(string conditionString)
        {
            this.Departments = JsonConvert.DeserializeObject<UserFromDepartmentConditionParams>(conditionString).Departments;
        }
    }
    public class UserFromDepartmentCondition : SubjectCondition, ISubjectCondition
    {
        private readonly ICallingUserService callingUserService;
        private readonly Person loggedUser;
        public List<string> departments { get; private set; }
        public UserFromDepartmentCondition(
            UserFromDepartmentConditionParams _params,
            ICallingUserService callingUserService,
            Person loggedUser) : base(null, _params.Operator, _params.LeftOperandValue)
        {
            this.departments = _params.Departments;
            this.loggedUser = loggedUser;
            this.callingUserService = callingUserService;
        }
        public bool CheckCondition()
        {
            // Without a department list, the condition is false for both IN and NOT IN.
            if (departments == null) return false;
            if (_operator.ToUpper() == "IN")
            {
                // Matching is by case-sensitive substring: a configured "Sales" matches a
                // department "Sales Europe" but not "sales". Entries with no department never
                // match.
                return departments.Any(r => loggedUser.OrganizationPerson.Any(op => op.Department?.Contains(r) ?? false));
            }
            else if (_operator.ToUpper() == "NOT IN")
            {
                return !departments.Any(r => loggedUser.OrganizationPerson.Any(op => op.Department?.Contains(r) ?? false));
            }
            // Any operator other than IN or NOT IN, after upper-casing, gives false.
            return false;
        }
    }
}
