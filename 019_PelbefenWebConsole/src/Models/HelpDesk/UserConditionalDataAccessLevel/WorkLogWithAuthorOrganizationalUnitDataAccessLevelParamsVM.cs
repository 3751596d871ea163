/*
 * Holds organizational unit settings for work log authors in Params and converts them to and from
 * JSON. Reading replaces Params with a new deserialized instance, and writing serializes both
 * fields.
 */
using Newtonsoft.Json;
using Pelbefen.Shared;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.HelpDesk.UserConditionalDataAccessLevel
{
    public class WorkLogWithAuthorOrganizationalUnitDataAccessLevelParamsVM : BaseDataAccessLevelParamsVM
    {
        public override DataAccessLevelType AccessLevelType => DataAccessLevelType.WorkLogWithAuthorOrganizationalUnitDataAccessLevel;
        public AccessParams Params { get; set; } = new(); //DEFAULT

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
            [Display(Name = "My organizational units")]
            public bool MyOrganizationalUnits { get; set; }
            /// <summary>
            /// Starts as an empty list, so a default instance serializes it as an empty array, and
            /// a JSON subject without this key still yields an empty list.
            /// </summary>
            [Display(Name = "Allowed organizational units")]
            public List<Guid> AllowedOrganizationalUnits { get; set; } = new();
        }
    }
}
