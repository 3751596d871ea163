/*
 * Describes asset access by location structure: the user's own structures, structures they manage,
 * an optional hierarchy level and an explicit list of allowed structure ids. All of these are kept
 * in AccessParams and moved to and from JSON as one object.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using Newtonsoft.Json;
using Pelbefen.Shared;

namespace Pelbefen.Web.Console.Models.HelpDesk.UserConditionalDataAccessLevel
{
    public class AssetWithLocationStructureDataAccessLevelParamsVM : BaseDataAccessLevelParamsVM
    {
        public override DataAccessLevelType AccessLevelType => DataAccessLevelType.AssetWithLocationStructure;

        public AccessParams Params { get; set; } = new AccessParams();

        public class AccessParams
        {
            [Display(Name = "My location structure")]
            public bool MyLocationStructures { get; set; }

            [Display(Name = "Managed location structures")]
            public bool ManagedLocationStructures { get; set; }

            [Display(Name = "Use hierarchy level")]
            public bool UseLocationStructureHierarchyLevel { get; set; }

            /// <summary>
            /// The level is a plain int with no range check here; it is 0 when absent from JSON and
            /// is serialized even while UseLocationStructureHierarchyLevel is false.
            /// </summary>
            [Display(Name = "Hierarchy level")]
            public int LocationStructureHierarchyLevel { get; set; }

            [Display(Name = "Allowed location structures")]
            public List<Guid> AllowedLocationStructures { get; set; } = new List<Guid>();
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
