/*
 * Stores the user-group-member access settings: allowed group ids, a "my groups" flag, and whether
 * a member counts as author or reporter. The settings are persisted as JSON by SubjectToJson and
 * restored by AssignSubjectFromJson.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using Pelbefen.Shared;
using Pelbefen.Web.ApiClient;
using Newtonsoft.Json;

namespace Pelbefen.Web.Console.Models.HelpDesk.UserConditionalDataAccessLevel
{
    public class IssueWithUserGroupMemberDataAccessLevelParamsVM : BaseDataAccessLevelParamsVM
    {

        public class AccessParams
        {
            [Display(Name = "User groups")]
            public List<Guid> AllowedUserGroups { get; set; }

            [Display(Name = "My user groups")]
            public bool MyUserGroups { get; set; }

            [Display(Name = "Group member as author")]
            public bool MemberAsAuthor { get; set; }

            [Display(Name = "Group member as reporter")]
            public bool MemberAsReporter { get; set; }

        }
        public AccessParams Params { get; set; } = new AccessParams();

        public override DataAccessLevelType AccessLevelType => DataAccessLevelType.IssueWithUserGroupMemberDataAccessLevel;

        public override BaseDataAccessLevelParamsVM AssignSubjectFromJson(string value)
        {
            Params = JsonConvert.DeserializeObject<AccessParams>(value);
            return this;
        }
        public override string SubjectToJson()
        {
            return JsonConvert.SerializeObject(Params);
        }
    }
}
