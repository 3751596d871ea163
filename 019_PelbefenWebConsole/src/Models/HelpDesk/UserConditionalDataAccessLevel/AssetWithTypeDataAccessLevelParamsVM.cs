/*
 * Keeps the options of the AssetWithTypeDataAccessLevel kind, a list of asset type ids and an
 * all-types flag, and converts them to and from JSON.
 */
using Newtonsoft.Json;
using Pelbefen.Shared;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.HelpDesk.UserConditionalDataAccessLevel
{
    public class AssetWithTypeDataAccessLevelParamsVM : BaseDataAccessLevelParamsVM
    {
        public override DataAccessLevelType AccessLevelType => DataAccessLevelType.AssetWithTypeDataAccessLevel;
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
            [Display(Name = "Allowed asset types")]
            public List<Guid?> AllowedAssetTypes { get; set; }

            [Display(Name = "All asset types")]
            public bool AnyAssetType { get; set; }
        }
    }
}
