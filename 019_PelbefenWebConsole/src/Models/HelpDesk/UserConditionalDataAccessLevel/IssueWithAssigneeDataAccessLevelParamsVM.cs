/*
 * Stores the assignee settings for the IssueWithAssigneeDataAccessLevel type and converts them to
 * and from JSON. SubjectToJson serializes Params, and AssignSubjectFromJson replaces it with a
 * parsed object and returns this.
 */
using Newtonsoft.Json;
using Pelbefen.Shared;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.HelpDesk.UserConditionalDataAccessLevel
{
    public class IssueWithAssigneeDataAccessLevelParamsVM : BaseDataAccessLevelParamsVM
    {
        public override DataAccessLevelType AccessLevelType => DataAccessLevelType.IssueWithAssigneeDataAccessLevel;
        public AccessParams Params { get; set; } = new AccessParams();

        public class AccessParams
        {
            [Display(Name = "No assignee")]
            public bool NoAssignee { get; set; }

            [Display(Name = "Allowed assignees")]
            public List<Guid> AllowedAssignees { get; set; } = new List<Guid>();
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
