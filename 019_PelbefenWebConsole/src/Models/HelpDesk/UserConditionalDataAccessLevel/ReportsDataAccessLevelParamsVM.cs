/*
 * Stores granted report ids and an all-reports flag, and reads the JSON subject in either of two
 * shapes: a bare array of ids or a full Params object. Writing always produces the object shape.
 */
using Newtonsoft.Json;
using Pelbefen.Shared;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.HelpDesk.UserConditionalDataAccessLevel
{
    public class ReportsDataAccessLevelParamsVM : BaseDataAccessLevelParamsVM
    {
        public override DataAccessLevelType AccessLevelType => DataAccessLevelType.ReportsDataAccessLevel;
        public AccessParams Params { get; set; } = new(); //DEFAULT

        public override BaseDataAccessLevelParamsVM AssignSubjectFromJson(string value)
        {
            // A JSON array of two ids parses here and becomes AllowedReportIds, with AnyReport
            // left false. A JSON object makes this parse throw, which sends control to the catch
            // below.
            try
            {
                var list = JsonConvert.DeserializeObject<List<Guid?>>(value);
                this.Params = new AccessParams
                {
                    AllowedReportIds = list                 
                };
            }
            catch
            {
                this.Params = JsonConvert.DeserializeObject<AccessParams>(value);
            }

            return this;
        }

        public override string SubjectToJson()
        {
            return JsonConvert.SerializeObject(this.Params);
        }

        public class AccessParams
        {
            [Display(Name = "Granted reports")]
            public List<Guid?> AllowedReportIds { get; set; }
            [Display(Name = "All reports")]
            public bool AnyReport { get; set; }
        }
    }
}
