/*
 * Holds the options of the AssetWithOrganizationDataAccessLevel kind: flags for the user's own
 * organizations and for assets without one, plus a list of allowed organization ids. SubjectToJson
 * and AssignSubjectFromJson keep these options as one JSON string.
 */
using Newtonsoft.Json;
using Pelbefen.Shared;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.HelpDesk.UserConditionalDataAccessLevel
{
    public class AssetWithOrganizationDataAccessLevelParamsVM : BaseDataAccessLevelParamsVM
    {
        public override DataAccessLevelType AccessLevelType => DataAccessLevelType.AssetWithOrganizationDataAccessLevel;
        public AccessParams Params { get; set; } = new AccessParams();

        public override BaseDataAccessLevelParamsVM AssignSubjectFromJson(string value)
        {
            // Missing JSON keys keep their defaults, so an absent AllowedAssetOrganizations stays
            // an empty list, while the JSON literal null makes Params itself null.
            Params = JsonConvert.DeserializeObject<AccessParams>(value);
            return this;
        }

        public override string SubjectToJson()
        {
            return JsonConvert.SerializeObject(Params);
        }

        public class AccessParams
        {
            [Display(Name = "My organizations")]
            public bool MyOrganizations { get; set; }

            [Display(Name = "Without organization")]
            public bool WithoutOrganization { get; set; }

            [Display(Name = "Allowed asset organizations")]
            public List<Guid> AllowedAssetOrganizations { get; set; } = new List<Guid>();
        }
    }
}
