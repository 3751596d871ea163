/*
 * Stores the department settings for the DocumentWithDepartmentDataAccessLevel type and converts
 * them to and from JSON. SubjectToJson writes Params, and AssignSubjectFromJson parses a string
 * into a new Params and returns this.
 */
using Newtonsoft.Json;
using Pelbefen.Shared;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.HelpDesk.UserConditionalDataAccessLevel
{
    public class DocumentWithDepartmentDataAccessLevelParamsVM : BaseDataAccessLevelParamsVM
    {
        public override DataAccessLevelType AccessLevelType => DataAccessLevelType.DocumentWithDepartmentDataAccessLevel;
        public AccessParams Params { get; set; } = new AccessParams();

        public class AccessParams
        {
            [Display(Name = "User departments")]
            public bool UserDepartments { get; set; }

            [Display(Name = "Allowed departments")]
            public List<string> AllowedDepartments { get; set; } = new List<string>();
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
