/*
 * Tests whether the logged-in person is at any location from a configured list. The params class
 * reads location names from JSON. The condition keeps them in its departments property and
 * searches the person's organization entries for a location containing one of them.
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
    public class UserFromLocationConditionParams : ConditionParams
    {
        public List<string> Locations { get; set; }

        public UserFromLocationConditionParams() { }
        public UserFromLocationConditionParams(ConditionParams c) : base(c)
        {
            this.Locations = JsonConvert.DeserializeObject<UserFromLocationConditionParams>(c.RightOperandValue).Locations;
        }
        public UserFromLocationConditionParams(string conditionString)
        {
            this.Locations = JsonConvert.DeserializeObject<UserFromLocationConditionParams>(conditionString).Locations;
        }
    }
    public class UserFromLocationCondition : SubjectCondition, ISubjectCondition
    {
        private readonly ICallingUserService callingUserService;
        private readonly Person loggedUser;
        public List<string> departments { get; private set; }


        public UserFromLocationCondition(
            UserFromLocationConditionParams _params,
            ICallingUserService callingUserService,
            Person loggedUser) : base(null, _params.Operator, _params.LeftOperandValue)
        {
            this.departments = _params.Locations;
            this.loggedUser = loggedUser;
            this.callingUserService = callingUserService;
        }
        public bool CheckCondition()
        {
            // A missing location list makes the condition false whatever the operator.
            if (departments == null) return false;
            if (_operator.ToUpper() == "IN")
            {
                // Case-sensitive substring match: a configured "Berlin" matches a location "Berlin
                // HQ". Entries with a null location are skipped.
                return departments.Any(r => loggedUser.OrganizationPerson.Any(op => op.Location?.Contains(r) ?? false));
            }
            else if (_operator.ToUpper() == "NOT IN")
            {
                // NOT IN is true only when no configured location is found in any of the person's
                // entries.
                return !departments.Any(r => loggedUser.OrganizationPerson.Any(op => op.Location?.Contains(r) ?? false));
            }
            return false;
        }
    }
}
