/*
 * Parameters for a rule action that sets an asset's state, with the state id required. ActionType
 * is 15, and FromJson deserializes stored JSON into this type.
 */
using Newtonsoft.Json;
using Pelbefen.Web.Console.Models.Core.RuleActionDefinition.ActionParams;
using System;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.HelpDesk.RuleActionDefinition.AssetManagement
{
    public class SetAssetStateParamsVM: BaseRuleActionParamsVM
    {
        [Display(Name ="State")]
        [Required(ErrorMessage= "State is required!")]
        public Guid? AssetStateId { get; set; }

		public override int ActionType => 15;
		public override BaseRuleActionParamsVM FromJson(string value)
		{
			return JsonConvert.DeserializeObject<SetAssetStateParamsVM>(value);
		}
	}
}
