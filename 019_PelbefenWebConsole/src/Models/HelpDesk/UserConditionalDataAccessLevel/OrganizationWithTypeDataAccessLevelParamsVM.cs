/*
 * Stores which organization types grant access to organizations, either all types or a listed set
 * of type ids. The settings round-trip through JSON using SubjectToJson and AssignSubjectFromJson.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using Pelbefen.Shared;
using Pelbefen.Web.ApiClient;
using Newtonsoft.Json;

namespace Pelbefen.Web.Console.Models.HelpDesk.UserConditionalDataAccessLevel
{
    public class OrganizationWithTypeDataAccessLevelParamsVM : BaseDataAccessLevelParamsVM
    {
        public class AccessParams
        {
            [Display(Name = "Allowed organization types")]
            public List<Guid> AllowedTypes { get; set; }

            [Display(Name = "All organization types")]
            public bool AnyType { get; set; }

        }
        public AccessParams Params { get; set; } = new AccessParams();

        public override DataAccessLevelType AccessLevelType => DataAccessLevelType.OrganizationWithTypeDataAccessLevel;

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
