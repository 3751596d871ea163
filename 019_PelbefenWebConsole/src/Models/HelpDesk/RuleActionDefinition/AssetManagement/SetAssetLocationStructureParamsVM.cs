/*
 * Parameters for a rule action that assigns a location structure to an asset, with the structure
 * id required. ActionType is 131, and FromJson rebuilds this type from stored JSON.
 */
using Newtonsoft.Json;
using Pelbefen.Web.Console.Models.Core.RuleActionDefinition.ActionParams;
using System;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.HelpDesk.RuleActionDefinition.AssetManagement
{
	public class SetAssetLocationStructureParamsVM : BaseRuleActionParamsVM
	{
		[Display(Name = "Location structure")]
		[Required(ErrorMessage = "Location structure is required!")]
		public Guid? LocationStructureId { get; set; }

		public override int ActionType => 131;

		public override BaseRuleActionParamsVM FromJson(string value)
		{
			return JsonConvert.DeserializeObject<SetAssetLocationStructureParamsVM>(value);
		}
	}
}
