/*
 * Holds the AssetWithUserDataAccessLevel options and round-trips them through a JSON string: flags
 * for assets tied to the person as user or as manager, a flag for child assets and a list of
 * relation type ids.
 */
using Newtonsoft.Json;
using Pelbefen.Shared;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.HelpDesk.UserConditionalDataAccessLevel
{
    public class AssetWithUserDataAccessLevelParamsVM : BaseDataAccessLevelParamsVM
    {
        public override DataAccessLevelType AccessLevelType => DataAccessLevelType.AssetWithUserDataAccessLevel;
        public AccessParams Params { get; set; } = new AccessParams();

        public override BaseDataAccessLevelParamsVM AssignSubjectFromJson(string value)
        {
            Params = JsonConvert.DeserializeObject<AccessParams>(value);
            return this;
        }

        public override string SubjectToJson()
        {
            return JsonConvert.SerializeObject(Params);
        }

        public class AccessParams
        {
            [Display(Name = "Assets assigned to person as a user")]
            public bool UserAsAssetUser { get; set; }

            [Display(Name = "Assets assigned to person as a manager")]
            public bool UserAsAssetManager { get; set; }

            [Display(Name = "Include child assets")]
            public bool IncludeSubAssets { get; set; }

            [Display(Name = "Assets connected with person by relation type")]
            public List<Guid> ConnectedToUserWithRelationTypes { get; set; } = new List<Guid>();
        }
    }
}
