/*
 * Holds the person and organization access settings as a nested Params object and converts them to
 * and from a JSON string. AssignSubjectFromJson replaces Params with a newly deserialized instance
 * and returns the same object, and SubjectToJson writes Params back out.
 */
using Newtonsoft.Json;
using Pelbefen.Shared;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.HelpDesk.UserConditionalDataAccessLevel
{
    public class PersonWithOrganizationDataAccessLevelParamsVM : BaseDataAccessLevelParamsVM
    {
        public override DataAccessLevelType AccessLevelType => DataAccessLevelType.PersonWithOrganizationDataAccessLevel;
        public AccessParams Params { get; set; } = new();

        public override BaseDataAccessLevelParamsVM AssignSubjectFromJson(string value)
        {
            this.Params = JsonConvert.DeserializeObject<AccessParams>(value);

            return this;
        }

        public override string SubjectToJson()
        {
            return JsonConvert.SerializeObject(this.Params);
        }

        public class AccessParams
        {
            [Display(Name = "Allowed organizations")]
            public List<Guid> AllowedOrganizations { get; set; }
            
            [Display(Name = "Any organization")]
            public bool AnyOrganization { get; set; }

            [Display(Name = "My organization")]
            public bool MyOrganization { get; set; }
        }            
    }    
}
