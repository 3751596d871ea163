/*
 * Keeps user group access settings in Params and converts them to and from JSON.
 * AssignSubjectFromJson swaps in a deserialized Params, and SubjectToJson writes it back.
 */
using Newtonsoft.Json;
using Pelbefen.Shared;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.HelpDesk.UserConditionalDataAccessLevel
{
    public class UserGroupDataAccessLevelParamsVM : BaseDataAccessLevelParamsVM
    {
        public override DataAccessLevelType AccessLevelType => DataAccessLevelType.UserGroupDataAccessLevel;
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
            /// <summary>
            /// Newtonsoft fills this list from a JSON key named AlloweUserGroups. The list is null
            /// on a new Params.
            /// </summary>
            [Display(Name = "Allowed user groups")]
            public List<Guid> AlloweUserGroups { get; set; }
            [Display(Name = "All user groups")]
            public bool AnyUserGroup { get; set; }
            }
    }
}
