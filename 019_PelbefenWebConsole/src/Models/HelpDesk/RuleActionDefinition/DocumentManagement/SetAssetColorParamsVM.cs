/*
 * Holds the colour string for the rule action that sets an asset's colour. It is serialized by the
 * base ToJson and restored by FromJson.
 */
using AutoMapper;
using Microsoft.AspNetCore.Components.Forms;
using Newtonsoft.Json;
using Pelbefen.Shared;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.Console.Models.Core.RuleActionDefinition.ActionParams;
using System.ComponentModel.DataAnnotations;


namespace Pelbefen.Web.Console.Models.HelpDesk.RuleActionDefinition.DocumentManagement
{
    /// <summary>
    /// Action type SetAssetColor, which sets the asset colour.
    /// </summary>
    public class SetAssetColorParamsVM : BaseRuleActionParamsVM
    {
        /// <summary>
        /// Only presence is checked; any non-empty string passes, with no format rule for the
        /// colour.
        /// </summary>
        [Display(Name = "Color")]
        [Required(ErrorMessage = "Color is required!")]
        public string Color { get; set; }

        public override int ActionType
        {
            get { return (int)Pelbefen.Shared.RuleActionTypeEnum.SetAssetColor; }
        }


        /// <summary>
        /// Returns this concrete class, so Color and the ActionType come back together.
        /// </summary>
        public override SetAssetColorParamsVM FromJson(string value)
        {
            return JsonConvert.DeserializeObject<SetAssetColorParamsVM>(value);
        }
    }
}
