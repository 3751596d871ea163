/*
 * Holds one switch, whether the user as author grants announcement access, and converts it to and
 * from JSON.
 */
using System.ComponentModel.DataAnnotations;
using Newtonsoft.Json;
using Pelbefen.Shared;

namespace Pelbefen.Web.Console.Models.HelpDesk.UserConditionalDataAccessLevel
{
    public class AnnouncementWithUserDataAccessLevelParamsVM : BaseDataAccessLevelParamsVM
    {
        public override DataAccessLevelType AccessLevelType => DataAccessLevelType.AnnouncementWithUserDataAccessLevel;

        public AccessParams Params { get; set; } = new AccessParams();

        public class AccessParams
        {
            [Display(Name = "User as author")]
            public bool UserAsAuthor { get; set; }
        }

        /// <summary>
        /// Overwrites Params with whatever the JSON holds and returns this instance; an absent key
        /// leaves UserAsAuthor false, and SubjectToJson then writes it back explicitly.
        /// </summary>
        public override BaseDataAccessLevelParamsVM AssignSubjectFromJson(string value)
		{
            Params = JsonConvert.DeserializeObject<AccessParams>(value);
			return this;
		}

        public override string SubjectToJson()
        {
            return JsonConvert.SerializeObject(Params);
        }
    }
}
