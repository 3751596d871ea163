/*
 * Stores the department settings for the CRUContractWithDepartmentDataAccessLevel type and moves
 * them to and from a JSON string. SubjectToJson serializes Params, and AssignSubjectFromJson
 * parses such a string into a new Params and returns the same instance.
 */
using Newtonsoft.Json;
using Pelbefen.Shared;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.HelpDesk.UserConditionalDataAccessLevel
{
    public class CRUContractWithDepartmentDataAccessLevelParamsVM : BaseDataAccessLevelParamsVM
    {
        public override DataAccessLevelType AccessLevelType => DataAccessLevelType.CRUContractWithDepartmentDataAccessLevel;
        public AccessParams Params { get; set; } = new AccessParams();

        public class AccessParams
        {
            [Display(Name = "User departments")]
            public bool UserDepartments { get; set; }

            [Display(Name = "Any departments")]
            public bool AnyDepartments { get; set; }

            [Display(Name = "Allowed departments")]
            public List<string> AllowedDepartments { get; set; } = new List<string>();
        }

        /// <summary>
        /// Replaces Params outright. Fields absent from the JSON keep their AccessParams defaults,
        /// so AllowedDepartments stays an empty list rather than null.
        /// </summary>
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
