/*
 * Holds three absence access switches in a nested AccessParams object and converts that object to
 * and from JSON. AssignSubjectFromJson replaces Params wholesale and SubjectToJson writes it back,
 * so a round trip keeps just the three flags.
 */
using System;
using System.ComponentModel.DataAnnotations;
using Newtonsoft.Json;
using Pelbefen.Shared;

namespace Pelbefen.Web.Console.Models.HelpDesk.UserConditionalDataAccessLevel
{
    public class AbsenceDataAccessLevelParamsVM : BaseDataAccessLevelParamsVM
    {
        public override DataAccessLevelType AccessLevelType => DataAccessLevelType.AbsenceDataAccessLevel;

        public AccessParams Params { get; set; } = new AccessParams();

        public class AccessParams
        {
            [Display(Name = "All absences")]
            public bool AnyAbsence { get; set; }
            [Display(Name = "My absences")]
            public bool MyAbsences { get; set;}
            [Display(Name = "My subordinate absences")]
            public bool MySubordinateAbsences { get; set; }
		}

        /// <summary>
        /// Returns this so a caller can create and fill an instance in one expression; JSON that
        /// lacks a key leaves that flag false.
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
