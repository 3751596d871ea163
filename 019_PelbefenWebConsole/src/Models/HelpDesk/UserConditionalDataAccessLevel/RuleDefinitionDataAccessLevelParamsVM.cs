/*
 * Holds allowed rule definition ids and an all-definitions flag in Params and converts them to and
 * from JSON. Deserializing replaces Params and returns the same instance so the call can be
 * chained.
 */
using Newtonsoft.Json;
using Pelbefen.Shared;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.HelpDesk.UserConditionalDataAccessLevel
{
    public class RuleDefinitionDataAccessLevelParamsVM : BaseDataAccessLevelParamsVM
    {
        public override DataAccessLevelType AccessLevelType => DataAccessLevelType.RuleDefinitionDataAccessLevel;
        public AccessParams Params { get; set; } = new(); //DEFAULT

        public override BaseDataAccessLevelParamsVM AssignSubjectFromJson(string value)
        {
            this.Params = JsonConvert.DeserializeObject<AccessParams>(value);

            return this;
        }

        public override string SubjectToJson()
        {
            return JsonConvert.SerializeObject(this.Params);
        }

        public class AccessParams
        {
            /// <summary>
            /// Has no initializer, so it is null on a new Params and only gets a list when the JSON
            /// carries one.
            /// </summary>
            [Display(Name = "Allowed rule definitions")]
            public List<Guid> AllowedRuleDefinitions { get; set; }
            [Display(Name = "All rule definitions")]
            public bool AnyRuleDefinitions { get; set; }
        }
    }
}
