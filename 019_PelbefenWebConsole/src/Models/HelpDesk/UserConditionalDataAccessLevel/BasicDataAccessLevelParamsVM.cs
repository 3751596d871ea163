/*
 * Shared base for kinds whose options are just a set of allowed object ids and an all-objects
 * flag. It implements the JSON pair but leaves AccessLevelType abstract, so each subclass still
 * names its kind.
 */
using Newtonsoft.Json;
using Pelbefen.Shared;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.HelpDesk.UserConditionalDataAccessLevel
{
    public abstract class BasicDataAccessLevelParamsVM : BaseDataAccessLevelParamsVM
    {
        public AccessParams Params { get; set; } = new AccessParams();

        public override BaseDataAccessLevelParamsVM AssignSubjectFromJson(string value)
        {
            Params = JsonConvert.DeserializeObject<AccessParams>(value);
            return this;
        }

        public override string SubjectToJson()
        {
            return JsonConvert.SerializeObject(Params);
        }

        public class AccessParams
        {
            [Display(Name = "Allowed objects")]
            public List<Guid?> AllowedObjectIds { get; set; }

            [Display(Name = "All objects")]
            public bool AnyObject { get; set; }
        }
    }
}
