/*
 * Stores a single subordinate flag for the DocumentWithSubordinateDataAccessLevel type and
 * converts it to and from JSON. SubjectToJson serializes Params, and AssignSubjectFromJson parses
 * a string into a new Params and returns this.
 */
using Newtonsoft.Json;
using Pelbefen.Shared;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.HelpDesk.UserConditionalDataAccessLevel
{
    public class DocumentWithSubordinateDataAccessLevelParamsVM : BaseDataAccessLevelParamsVM
    {
        public override DataAccessLevelType AccessLevelType => DataAccessLevelType.DocumentWithSubordinateDataAccessLevel;
        public AccessParams Params { get; set; } = new AccessParams();

        public class AccessParams
        {
            [Display(Name = "Subordinate in document")]
            public bool SubordinateInDocument { get; set; }
        }

        public override BaseDataAccessLevelParamsVM AssignSubjectFromJson(string value)
        {
            this.Params = JsonConvert.DeserializeObject<AccessParams>(value);
            return this;
        }

        public override string SubjectToJson()
        {
            return JsonConvert.SerializeObject(this.Params);
        }
    }
}
