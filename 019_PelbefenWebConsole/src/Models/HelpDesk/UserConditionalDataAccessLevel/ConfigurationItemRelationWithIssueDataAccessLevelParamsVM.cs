/*
 * Two flags for the ConfigurationItemRelationWithIssueDataAccessLevel kind, labelled user as
 * author and user as reporter, stored as one JSON object through SubjectToJson and
 * AssignSubjectFromJson.
 */
using Newtonsoft.Json;
using Pelbefen.Shared;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.HelpDesk.UserConditionalDataAccessLevel
{
    public class ConfigurationItemRelationWithIssueDataAccessLevelParamsVM : BaseDataAccessLevelParamsVM
    {
        public override DataAccessLevelType AccessLevelType => DataAccessLevelType.ConfigurationItemRelationWithIssueDataAccessLevel;
        public AccessParams Params { get; set; } = new AccessParams();

        public override BaseDataAccessLevelParamsVM AssignSubjectFromJson(string value)
        {
            // A flag missing from the JSON reads as false, and a JSON null replaces Params with
            // null.
            Params = JsonConvert.DeserializeObject<AccessParams>(value);
            return this;
        }

        public override string SubjectToJson()
        {
            return JsonConvert.SerializeObject(Params);
        }

        public class AccessParams
        {
            [Display(Name = "User as author")]
            public bool UserAsAuthor { get; set; }

            [Display(Name = "User as reporter")]
            public bool UserAsReporter { get; set; }
        }
    }
}
