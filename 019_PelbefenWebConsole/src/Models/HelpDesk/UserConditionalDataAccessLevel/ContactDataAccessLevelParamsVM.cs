/*
 * Stores two contact flags for the ContactDataAccessLevel type and round-trips them through JSON.
 * SubjectToJson writes Params, and AssignSubjectFromJson replaces it with a parsed object and
 * returns this.
 */
using Newtonsoft.Json;
using Pelbefen.Shared;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.HelpDesk.UserConditionalDataAccessLevel
{
    public class ContactDataAccessLevelParamsVM : BaseDataAccessLevelParamsVM
    {
        public override DataAccessLevelType AccessLevelType => DataAccessLevelType.ContactDataAccessLevel;
        public AccessParams Params { get; set; } = new AccessParams();

        public class AccessParams //Keep the same as ConfigurationItemWithOrganizationDataAccessLevelParamsVM becouse it is a clone
        {
            [Display(Name = "All contacts")]
            public bool AnyContact { get; set; }

            [Display(Name = "Contacts from my organization")]
            public bool MyOrganizationContacts { get; set; }
        }
        /// <summary>
        /// Fields missing from the JSON read as false, the default for both bools.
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
