/*
 * Stores the user groups allowed as work log authors in Params and converts them to and from JSON.
 * AssignSubjectFromJson returns this so the call can be chained.
 */
using Newtonsoft.Json;
using Pelbefen.Shared;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.HelpDesk.UserConditionalDataAccessLevel
{
    public class WorkLogWithAuthorInUserGroupDataAccessLevelParamsVM : BaseDataAccessLevelParamsVM
    {
        public override DataAccessLevelType AccessLevelType => DataAccessLevelType.WorkLogWithAuthorUserGroupDataAccessLevel;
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
            /// Has no initializer, so it is null on a new Params and stays null if the JSON leaves
            /// it out.
            /// </summary>
            [Display(Name = "Allowed user groups")]
            public List<Guid> AllowedUserGroups { get; set; }
        }
    }
}
