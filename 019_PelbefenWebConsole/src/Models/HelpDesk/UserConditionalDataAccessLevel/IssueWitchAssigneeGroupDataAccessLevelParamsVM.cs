/*
 * Stores the assignee group settings for the IssueWithAssigneeGroupDataAccessLevel type, which is
 * the enum value this class reports. It converts them to and from JSON through SubjectToJson and
 * AssignSubjectFromJson, which replaces Params and returns this.
 */
using Newtonsoft.Json;
using Pelbefen.Shared;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.HelpDesk.UserConditionalDataAccessLevel
{
    public class IssueWitchAssigneeGroupDataAccessLevelParamsVM : BaseDataAccessLevelParamsVM
    {
        public override DataAccessLevelType AccessLevelType => DataAccessLevelType.IssueWithAssigneeGroupDataAccessLevel;
        public AccessParams Params { get; set; } = new AccessParams();

        public class AccessParams
        {
            [Display(Name = "Allowed user assigne group")]
            public List<Guid>? AllowedUserAssigneGroup { get; set; }

            [Display(Name = "My user assigne group")]
            public bool MyUserAssigneGroupIssues { get; set; }

            [Display(Name = "No user assigne group")]
            public bool NoUserAssigneGroup { get; set; }

            /// <summary>
            /// IncludeParentIssues and IncludeChildIssues are separate flags from the group
            /// selection above them. All four bools default to false, and the group list is null
            /// when the JSON omits it.
            /// </summary>
            [Display(Name = "Include parent issues")]
            public bool IncludeParentIssues { get; set; }

            [Display(Name = "Include child issues")]
            public bool IncludeChildIssues { get; set; }
        }

        public override BaseDataAccessLevelParamsVM AssignSubjectFromJson(string value)
        {
            this.Params = JsonConvert.DeserializeObject<AccessParams>(value);
            return this;
        }

        public override string SubjectToJson()
        {
            return JsonConvert.SerializeObject(this.Params);
        }
    }
}
