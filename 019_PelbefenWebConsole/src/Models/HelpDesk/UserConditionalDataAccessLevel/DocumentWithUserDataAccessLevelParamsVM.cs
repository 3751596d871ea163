/*
 * Stores two user-link flags for the DocumentWithUserDataAccessLevel type and converts them to and
 * from JSON. SubjectToJson serializes Params, and AssignSubjectFromJson parses into a new Params
 * and returns this.
 */
using Newtonsoft.Json;
using Pelbefen.Shared;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.HelpDesk.UserConditionalDataAccessLevel
{
    public class DocumentWithUserDataAccessLevelParamsVM : BaseDataAccessLevelParamsVM
    {
        public override DataAccessLevelType AccessLevelType => DataAccessLevelType.DocumentWithUserDataAccessLevel;
        public AccessParams Params { get; set; } = new AccessParams();

        public class AccessParams
        {
            [Display(Name = "Connected to user")]
            public bool ConnectedToUser { get; set; }

            [Display(Name = "Connected to user as author")]
            public bool ConnectedToUserAsAuthor { get; set; }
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
