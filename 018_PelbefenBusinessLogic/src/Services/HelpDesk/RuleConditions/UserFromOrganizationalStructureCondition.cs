/*
 * Tests whether the calling person is assigned to any of a configured set of organizational
 * structures. The params class reads the structure ids from JSON. The condition collects the
 * person's structure ids once at construction and checks for a shared id using IN or NOT IN.
 */
using AutoMapper;
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions.Common;
using Pelbefen.BusinessLogic.Services.HelpDesk.Rules;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.Users;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions
{
    public class UserFromOrganizationalStructureConditionParams : ConditionParams
    {
        public List<Guid> OrganizationalStructureIds { get; set; }

        public UserFromOrganizationalStructureConditionParams() { }
        public UserFromOrganizationalStructureConditionParams(ConditionParams c) : base(c)
        {
            this.OrganizationalStructureIds = JsonConvert.DeserializeObject<UserFromOrganizationalStructureConditionParams>(c.RightOperandValue).OrganizationalStructureIds;
        }
        public UserFromOrganizationalStructureConditionParams(string conditionString)
        {
            // Builds params straight from a JSON string without copying any ConditionParams
            // fields.
            this.OrganizationalStructureIds = JsonConvert.DeserializeObject<UserFromOrganizationalStructureConditionParams>(conditionString).OrganizationalStructureIds;
        }
    }
    public class UserFromOrganizationalStructureCondition : SubjectCondition, ISubjectCondition
    {
        private readonly List<Guid> organizationalStructureIds;
        private readonly List<Guid> callingUserOrganizationalStructureIds;
        public UserFromOrganizationalStructureCondition(
            UserFromOrganizationalStructureConditionParams _params,
            ICallingUserService callingUserService,
            Person person) : base(null, _params.Operator, _params.LeftOperandValue)
        {
            this.organizationalStructureIds = _params.OrganizationalStructureIds;
            this.callingUserOrganizationalStructureIds = person.OrganizationPerson
                .Select(x => x.OrganizationalStructureId.GetValueOrDefault()).Where(x => x != default(Guid)).ToList();
        }
        public bool CheckCondition()
        {
            if (_operator.ToUpper() == "IN")
            {
                // With configured ids [A, B], a person in B and C makes IN true, and a person only
                // in C makes NOT IN true.
                return organizationalStructureIds.Any(r => callingUserOrganizationalStructureIds.Contains(r));
            }
            else if (_operator.ToUpper() == "NOT IN")
            {
                return !organizationalStructureIds.Any(r => callingUserOrganizationalStructureIds.Contains(r));
            }
            // Operators are upper-cased first; any other value yields false.
            return false;
        }
    }
}
