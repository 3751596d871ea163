/*
 * Holds three independent flags for the roles in which a subordinate may appear on an issue, and
 * persists them as JSON through SubjectToJson and AssignSubjectFromJson.
 */
using System;
using System.ComponentModel.DataAnnotations;
using Pelbefen.Shared;
using Pelbefen.Web.ApiClient;
using Newtonsoft.Json;

namespace Pelbefen.Web.Console.Models.HelpDesk.UserConditionalDataAccessLevel
{
    public class IssueWithSubordinateDataAccessLevelParamsVM : BaseDataAccessLevelParamsVM
    {

        public class AccessParams
        {
            [Display(Name = "Subordinate as author")]
            public bool SubordinateAsAuthor { get; set; }

            [Display(Name = "Subordinate as reporter")]
            public bool SubordinateAsReporter { get; set; }

            [Display(Name = "Subordinate as assignee")]
            public bool SubordinateAsAssignee { get; set; }

        }
        public AccessParams Params { get; set; } = new AccessParams();

        public override DataAccessLevelType AccessLevelType => DataAccessLevelType.IssueWithSubordinateDataAccessLevel;

        public override BaseDataAccessLevelParamsVM AssignSubjectFromJson(string value)
        {
            // For example, {"SubordinateAsReporter":true} yields a new AccessParams with only that
            // flag set; the two omitted flags keep their false default.
            Params = JsonConvert.DeserializeObject<AccessParams>(value);
            return this;
        }
        public override string SubjectToJson()
        {
            return JsonConvert.SerializeObject(Params);
        }
    }
}
