/*
 * Stores announcement access by the author's organizational units: a flag for the user's own units
 * plus an explicit list of unit ids, kept together and serialized as one JSON object.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using Newtonsoft.Json;
using Pelbefen.Shared;

namespace Pelbefen.Web.Console.Models.HelpDesk.UserConditionalDataAccessLevel
{


    public class AnnouncementWithAuthorOrganizationalUnitDataAccessLevelParamsVM : BaseDataAccessLevelParamsVM
    {
        public override DataAccessLevelType AccessLevelType => DataAccessLevelType.AnnouncementWithAuthorOrganizationalUnitDataAccessLevel;

        public AccessParams Params { get; set; } = new AccessParams();

        public class AccessParams
        {
            [Display(Name = "My organizational units")]
            public bool MyOrganizationalUnits { get; set; }

            /// <summary>
            /// The list starts empty, so a new instance or JSON without this key yields an empty
            /// list rather than null; by default Newtonsoft adds parsed ids into this existing
            /// list.
            /// </summary>
            [Display(Name = "Allowed organizational units")]
            public List<Guid> AllowedOrganizationalUnits { get; set; } = new List<Guid>();
        }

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
