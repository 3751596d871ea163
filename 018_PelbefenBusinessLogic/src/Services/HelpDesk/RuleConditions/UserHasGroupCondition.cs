/*
 * Decides whether the calling user belongs to certain user groups, either by group id or by a
 * regular expression over group names. The params read the ids and the pattern from JSON. The
 * condition receives the caller's UserGroup objects, keeps them for name matching and derives
 * their ids once for id matching.
 */
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions.Common;
using Pelbefen.BusinessLogic.Services.HelpDesk.Rules;
using Pelbefen.Domain.Entities.UserGroups;
using System;
using System.Collections.Generic;


using Newtonsoft.Json;
using System.Linq;
using System.Text.RegularExpressions;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions
{
    public class UserHasGroupConditionParams : ConditionParams
    {
        public List<Guid> UserGroupIds { get; set; }
        public string UserGroupNameRegex { get; set; }

        public UserHasGroupConditionParams()
        {
        }

        /// <summary>
        /// Copies the base fields, then parses RightOperandValue as JSON of this type, taking both
        /// the id list and the name pattern.
        /// </summary>
        public UserHasGroupConditionParams(ConditionParams c) : base(c)
        {
            var _params = JsonConvert.DeserializeObject<UserHasGroupConditionParams>(c.RightOperandValue);
            UserGroupIds = _params.UserGroupIds;
            UserGroupNameRegex = _params.UserGroupNameRegex;
        }

        public UserHasGroupConditionParams(string conditionString)
        {
            var _params = JsonConvert.DeserializeObject<UserHasGroupConditionParams>(conditionString);
            UserGroupIds = _params.UserGroupIds;
            UserGroupNameRegex = _params.UserGroupNameRegex;
        }
    }

    public class UserHasGroupCondition : SubjectCondition, ISubjectCondition
    {
        private readonly ICallingUserService callingUserService;
        private List<Guid> callingUserGroupIds;
        private List<UserGroup> callingUserGroups;
        public List<Guid> userGroupIds { get; private set; }
        public string userGroupNameRegex { get; private set; }

        public UserHasGroupCondition(UserHasGroupConditionParams _params, ICallingUserService callingUserService, List<UserGroup> callingUserGroupIds) : base(null, _params.Operator, _params.LeftOperandValue)
        {
            this.userGroupIds = _params.UserGroupIds;
            this.userGroupNameRegex = _params.UserGroupNameRegex;
            this.callingUserService = callingUserService;
            this.callingUserGroups = callingUserGroupIds;
            // The ids are extracted once here, so each CheckCondition call only does list lookups.
            this.callingUserGroupIds = callingUserGroupIds.Select(x => x.Id).ToList();
        }

        public bool CheckCondition()
        {
            // With neither ids nor a pattern configured, no operator can match. The operator is
            // upper-cased null-safely, so a null operator falls through to false.
            if (userGroupIds == null && userGroupNameRegex == null)
                return false;
            if (_operator?.ToUpper() == "IN")
            {
                // When only a pattern is configured, both IN and NOT IN give false, so NOT IN does
                // not become true by default.
                if (userGroupIds == null) return false;
                return userGroupIds.Any(r => callingUserGroupIds.Contains(r));
            }
            if (_operator?.ToUpper() == "NOT IN")
            {
                if (userGroupIds == null) return false;
                return !userGroupIds.Any(r => callingUserGroupIds.Contains(r));
            }
            // REGEX is true when any of the caller's group names matches the pattern anywhere in
            // the name, so "^Support" matches "Support Level 1". A blank pattern gives false.
            if (_operator?.ToUpper() == "REGEX")
            {
                if (string.IsNullOrWhiteSpace(userGroupNameRegex)) return false;
                return callingUserGroups.Any(x => Regex.IsMatch(x.Name, userGroupNameRegex));
            }
            return false;
        }
    }
}
