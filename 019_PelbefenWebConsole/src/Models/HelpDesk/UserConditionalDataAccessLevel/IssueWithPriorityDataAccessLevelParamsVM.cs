/*
 * Holds the issue-priority access settings for a user access level and converts them to and from
 * JSON. AssignSubjectFromJson replaces Params with whatever the stored string deserializes to, and
 * SubjectToJson writes the current Params back, so the two calls round-trip every AccessParams
 * property.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using Pelbefen.Shared;
using Pelbefen.Web.ApiClient;
using Newtonsoft.Json;

namespace Pelbefen.Web.Console.Models.HelpDesk.UserConditionalDataAccessLevel
{
    public class IssueWithPriorityDataAccessLevelParamsVM : BaseDataAccessLevelParamsVM
    {

        public class AccessParams
        {
            [Display(Name = "Allowed issue priorities")]
            public List<Guid?> AllowedIssuePriorities { get; set; }

            [Display(Name = "All priorities")]
            public bool AnyPriority { get; set; }

            [Display(Name = "No priority")]
            public bool NoPriority { get; set; }

        }
        public AccessParams Params { get; set; } = new AccessParams();

        public override DataAccessLevelType AccessLevelType => DataAccessLevelType.IssueWithPriorityDataAccessLevel;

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
