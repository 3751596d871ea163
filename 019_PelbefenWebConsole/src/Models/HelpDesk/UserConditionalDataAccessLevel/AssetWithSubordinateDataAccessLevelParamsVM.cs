/*
 * Stores three flags for the AssetWithSubordinate kind, labelled for subordinates as users,
 * subordinates as managers and child assets. SubjectToJson writes them as a single JSON object.
 */
using Newtonsoft.Json;
using Pelbefen.Shared;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.HelpDesk.UserConditionalDataAccessLevel
{
    public class AssetWithSubordinateDataAccessLevelParamsVM : BaseDataAccessLevelParamsVM
    {
        public override DataAccessLevelType AccessLevelType => DataAccessLevelType.AssetWithSubordinate;
        public AccessParams Params { get; set; } = new AccessParams();

        public override BaseDataAccessLevelParamsVM AssignSubjectFromJson(string value)
        {
            // Each flag absent from the JSON stays false, and a JSON null leaves Params null,
            // which SubjectToJson then writes back as null.
            Params = JsonConvert.DeserializeObject<AccessParams>(value);
            return this;
        }

        public override string SubjectToJson()
        {
            return JsonConvert.SerializeObject(Params);
        }

        public class AccessParams
        {
            [Display(Name = "Assets assigned to person's subordinates as users")]
            public bool SubordinateAsUser { get; set; }

            [Display(Name = "Assets assigned to person's subordinates as managers")]
            public bool SubordinateAsManager { get; set; }

            [Display(Name = "Include child assets")]
            public bool IncludeSubAssets { get; set; }
        }
    }
}
