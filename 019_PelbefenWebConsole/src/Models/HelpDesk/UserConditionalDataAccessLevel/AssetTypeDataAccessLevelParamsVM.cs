/*
 * Describes asset type access as either all asset types or a list of granted asset type ids,
 * stored as one JSON object.
 */
using Pelbefen.Shared;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using Newtonsoft.Json;

namespace Pelbefen.Web.Console.Models.HelpDesk.UserConditionalDataAccessLevel
{
    public class AssetTypeDataAccessLevelParamsVM : BaseDataAccessLevelParamsVM
    {
        public override DataAccessLevelType AccessLevelType => DataAccessLevelType.AssetTypeDataAccessLevel;

        public AccessParams Params { get; set; } = new AccessParams();

        public class AccessParams
        {
            /// <summary>
            /// This list has no initializer, so on a new instance or after parsing JSON without
            /// this key it is null, unlike the lists in the sibling params classes; its entries are
            /// nullable ids.
            /// </summary>
            [Display(Name = "Granted asset types")]
            public List<Guid?> AllowedAssetTypes { get; set; }

            [Display(Name = "All asset types")]
            public bool AnyAssetType { get; set; }
        }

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
