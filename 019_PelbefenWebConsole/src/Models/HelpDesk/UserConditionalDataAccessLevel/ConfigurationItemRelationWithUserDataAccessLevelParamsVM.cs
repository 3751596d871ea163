/*
 * Collects the options of the ConfigurationItemRelationWithUserDataAccessLevel kind and
 * round-trips them through one JSON string. These are flags for relations connected to or managed
 * by the user, organizational unit choices (by list, own unit or hierarchy level) and relation
 * type choices.
 */
using Newtonsoft.Json;
using Pelbefen.Shared;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.HelpDesk.UserConditionalDataAccessLevel
{
    public class ConfigurationItemRelationWithUserDataAccessLevelParamsVM : BaseDataAccessLevelParamsVM
    {
        public override DataAccessLevelType AccessLevelType => DataAccessLevelType.ConfigurationItemRelationWithUserDataAccessLevel;
        public AccessParams Params { get; set; } = new AccessParams();

        public override BaseDataAccessLevelParamsVM AssignSubjectFromJson(string value)
        {
            // Replaces the whole Params object rather than merging into the current one.
            Params = JsonConvert.DeserializeObject<AccessParams>(value);
            return this;
        }

        public override string SubjectToJson()
        {
            return JsonConvert.SerializeObject(Params);
        }

        public class AccessParams
        {
            [Display(Name = "Connected to user")]
            public bool ConnectedToUser { get; set; }

            [Display(Name = "Managed by user")]
            public bool ManagedByUser { get; set; }

            [Display(Name = "Relations associated with person from selected organizational structures")]
            public List<Guid> ConnectedToUserFromOrganizationalUnits { get; set; }

            [Display(Name = "Relations associated with person from my organizational unit")]
            public bool ConnectedToUserFromMyOrganizationalUnit { get; set; }

            [Display(Name = "Relations associated with a person from an organizational unit by hierarchy level")]
            public bool UseConnectedToUserFromOrganizationalUnitOnHierarchyLevel { get; set; }

            [Display(Name = "Hierarchy level")]
            public int ConnectedToUserFromOrganizationalUnitOnHierarchyLevel { get; set; }

            [Display(Name = "Connected with any relation type")]
            public bool ConnectedToMeWithAnyRelationTypes { get; set; }

            [Display(Name = "Connected with relation types")]
            public List<Guid> ConnectedToMeWithRelationTypes { get; set; } = new List<Guid>();
        }
    }
}
