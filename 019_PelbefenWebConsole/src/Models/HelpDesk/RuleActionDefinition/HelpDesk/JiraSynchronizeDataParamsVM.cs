/*
 * Parameters listing which data kinds to synchronize, stored as enum names in a string list.
 * FromJson falls back to Initialize when the stored list is empty, so an action saved with nothing
 * selected reads back with the default pair.
 */
using Pelbefen.Shared;
using Pelbefen.Web.Console.Models.Core.RuleActionDefinition.ActionParams;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;

namespace Pelbefen.Web.Console.Models.HelpDesk.RuleActionDefinition.HelpDesk
{
    public class JiraSynchronizeDataParamsVM : BaseRuleActionParamsVM
    {
        public override int ActionType => 148;

        [Display(Name = "Synchronize:")]
        public List<string> SelectedTypes { get; set; } = new List<string>();

        public override JiraSynchronizeDataParamsVM FromJson(string value)
        {
            var vm = Newtonsoft.Json.JsonConvert.DeserializeObject<JiraSynchronizeDataParamsVM>(value)!;
            if (!vm.SelectedTypes.Any())
            {
                vm.Initialize();
            }
            return vm;
        }

        public override string ToJson()
        {
            return Newtonsoft.Json.JsonConvert.SerializeObject(this);
        }

        /// <summary>
        /// Replaces the list rather than adding to it, giving ["Statuses", "Priorities"], and
        /// returns this so the call can be chained.
        /// </summary>
        public JiraSynchronizeDataParamsVM Initialize()
        {
            this.SelectedTypes = new List<string>()
            {
                EJiraSynchronizeDataType.Statuses.ToString(),
                EJiraSynchronizeDataType.Priorities.ToString(),
            };
            return this;
        }
    }
}
