/*
 * Holds the options of the
 * ConfigurationItemRelationWithConfigurationItemConnectedToMeDataAccessLevel kind, an
 * any-relation-type flag and a list of relation type ids, and converts them to and from JSON.
 */
using Newtonsoft.Json;
using Pelbefen.Shared;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.HelpDesk.UserConditionalDataAccessLevel
{
    public class CIRelationWithCIConnectedToMeDataAccessLevelParamsVM : BaseDataAccessLevelParamsVM
    {
        public override DataAccessLevelType AccessLevelType => DataAccessLevelType.ConfigurationItemRelationWithConfigurationItemConnectedToMeDataAccessLevel;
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
            [Display(Name = "Connected with any relation type")]
            public bool ConnectedToMeWithAnyRelationTypes { get; set; }

            [Display(Name = "Connected with relation types")]
            public List<Guid> ConnectedToMeWithRelationTypes { get; set; } = new List<Guid>();
        }
    }
}
