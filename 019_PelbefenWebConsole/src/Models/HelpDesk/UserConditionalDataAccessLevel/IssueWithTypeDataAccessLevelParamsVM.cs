/*
 * Stores the issue-type access settings: an allowed-type list plus "all types" and "no type"
 * flags. They are serialized to JSON by SubjectToJson and rebuilt by AssignSubjectFromJson, which
 * replaces Params.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using Pelbefen.Shared;
using Pelbefen.Web.ApiClient;
using Newtonsoft.Json;

namespace Pelbefen.Web.Console.Models.HelpDesk.UserConditionalDataAccessLevel
{
    public class IssueWithTypeDataAccessLevelParamsVM : BaseDataAccessLevelParamsVM
    {

        public class AccessParams
        {
            [Display(Name = "Allowed issue type")]
            public List<Guid?> AllowedIssueTypes { get; set; }

            [Display(Name = "All types")]
            public bool AnyType { get; set; }

            [Display(Name = "No type")]
            public bool NoType { get; set; }

        }
        public AccessParams Params { get; set; } = new AccessParams();

        public override DataAccessLevelType AccessLevelType => DataAccessLevelType.IssueWithTypeDataAccessLevel;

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
