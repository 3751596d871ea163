/*
 * Parameters for a rule action that sets a boolean asset attribute, made of the attribute id and
 * the value to write. ActionType reports code 110, and FromJson deserializes stored JSON back into
 * this type.
 */
using Newtonsoft.Json;
using Pelbefen.Web.Console.Models.Core.RuleActionDefinition.ActionParams;
using System;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.HelpDesk.RuleActionDefinition.AssetManagement
{
    public class SetAssetBitAtributeValueParamsVM: BaseRuleActionParamsVM
    {
        /// <summary>
        /// A plain bool always binds a value, so false passes the required check as a valid
        /// setting.
        /// </summary>
        [Display(Name ="Value")]
        [Required(ErrorMessage= "This parameter is required!")]
        public bool AssetBitAtributeValue {
            get; set;
        }

        [Display(Name = "Attribute")]
        [Required(ErrorMessage = "This parameter is required!")]
        public Guid? AttributeId { get; set; }

		public override int ActionType => 110;
		public override BaseRuleActionParamsVM FromJson(string value)
		{
			return JsonConvert.DeserializeObject<SetAssetBitAtributeValueParamsVM>(value);
		}
	}
}
