/*
 * Holds a single any-announcement switch inside AccessParams and moves it to and from JSON for the
 * announcement access level.
 */
using Pelbefen.Shared;
using System;
using System.ComponentModel.DataAnnotations;
using Newtonsoft.Json;

namespace Pelbefen.Web.Console.Models.HelpDesk.UserConditionalDataAccessLevel
{
    public class AnnouncementDataAccessLevelParamsVM : BaseDataAccessLevelParamsVM
    {
        public override DataAccessLevelType AccessLevelType => DataAccessLevelType.AnnouncementDataAccessLevel;

        public AccessParams Params { get; set; } = new AccessParams();

        public class AccessParams
        {
            [Display(Name = "Any announcement")]
            public bool AnyAnnouncement { get; set; }
        }
        /// <summary>
        /// Replaces Params with the parsed object and returns this; with default serializer
        /// settings a fresh Params serializes as {"AnyAnnouncement":false}, and the JSON literal
        /// null leaves Params null.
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
