/*
 * Holds the options of the AssetWithOrganizationalStructure kind and moves them to and from one
 * JSON string. AccessLevelType reports the kind, and FromType maps that enum value back to this
 * class.
 */
using Newtonsoft.Json;
using Pelbefen.Shared;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.HelpDesk.UserConditionalDataAccessLevel
{
    public class AssetWithOrganizationalStructureDataAccessLevelParamsVM : BaseDataAccessLevelParamsVM
    {
        public override DataAccessLevelType AccessLevelType => DataAccessLevelType.AssetWithOrganizationalStructure;
        public AccessParams Params { get; set; } = new AccessParams();

        public override BaseDataAccessLevelParamsVM AssignSubjectFromJson(string value)
        {
            // Replaces Params wholesale and returns this, so the call can follow FromType.
            // AllowedOrganizationalStructures has no initializer and stays null when the JSON
            // omits it.
            Params = JsonConvert.DeserializeObject<AccessParams>(value);
            return this;
        }

        public override string SubjectToJson()
        {
            return JsonConvert.SerializeObject(Params);
        }

        public class AccessParams
        {
            [Display(Name = "Allowed organizational structures")]
            public List<Guid?> AllowedOrganizationalStructures { get; set; }

            [Display(Name = "My organizational structure")]
            public bool MyOrganizationalStructure { get; set; }

            [Display(Name = "Managed organizational structures")]
            public bool ManagedOrganizationalStructures { get; set; }

            [Display(Name = "Use hierarchy level")]
            public bool UseOrganizationalStructureHierarchyLevel { get; set; }

            /// <summary>
            /// Plain int that reads 0 when unset or absent from the JSON; it is stored
            /// independently of UseOrganizationalStructureHierarchyLevel.
            /// </summary>
            [Display(Name = "Hierarchy level")]
            public int OrganizationalStructureHierarchyLevel { get; set; }

            [Display(Name = "Without organizational unit")]
            public bool WithoutOrganizationalStructure { get; set; }
        }
    }
}
