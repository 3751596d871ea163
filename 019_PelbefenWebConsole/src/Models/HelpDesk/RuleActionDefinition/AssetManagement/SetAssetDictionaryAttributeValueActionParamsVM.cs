/*
 * Parameters for a rule action that sets a dictionary attribute on an asset: the attribute id and
 * the value text, both required. ActionType is 175, and FromJson deserializes stored JSON into
 * this type.
 */
using Newtonsoft.Json;
using Pelbefen.Web.Console.Models.Core.RuleActionDefinition.ActionParams;
using Pelbefen.Web.Console.Models.Others;
using System;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.HelpDesk.RuleActionDefinition.AssetManagement
{
	public class SetAssetDictionaryAttributeValueActionParamsVM : BaseRuleActionParamsVM
	{
		[Required(ErrorMessage = "Attribute is required!")]
		public Guid? AttributeId { get; set; }

		[Required(ErrorMessage = "Dictionary value is required!")]
		public string DictionaryValue { get; set; }

		public override int ActionType => 175;
		public override BaseRuleActionParamsVM FromJson(string value)
		{
			return JsonConvert.DeserializeObject<SetAssetDictionaryAttributeValueActionParamsVM>(value);
		}
	}
}
