/*
 * Stores the comment template settings for the IssueCommentTemplateDataAccessLevel type and
 * converts them to and from JSON. SubjectToJson serializes Params, and AssignSubjectFromJson
 * replaces it with a parsed object and returns this.
 */
using Newtonsoft.Json;
using Pelbefen.Shared;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.HelpDesk.UserConditionalDataAccessLevel
{
    public class IssueCommentTemplateDataAccessLevelParamsVM : BaseDataAccessLevelParamsVM
    {
        public override DataAccessLevelType AccessLevelType => DataAccessLevelType.IssueCommentTemplateDataAccessLevel;
        public AccessParams Params { get; set; } = new AccessParams();

        public class AccessParams
        {
            [Display(Name = "Allowed templates")]
            public List<Guid>? AllowedTemplateIds { get; set; }

            [Display(Name = "My templates")]
            public bool MyTeplates { get; set; }

            [Display(Name = "All templates")]
            public bool AnyTemplate { get; set; }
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
