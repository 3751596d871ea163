/*
 * Holds the single setting of the rule action that assigns a manager person to an asset. FromJson
 * and the base ToJson move it to and from JSON.
 */
using AutoMapper;

using Microsoft.AspNetCore.Components.Forms;

using Newtonsoft.Json;

using Pelbefen.Shared;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.Console.Models.Core.RuleActionDefinition.ActionParams;
using Pelbefen.Web.Console.Services;
using Pelbefen.Web.DTO.CMDB.CIRelationPermit;

using System;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.HelpDesk.RuleActionDefinition.AssetManagement
{
    /// <summary>
    /// Action type AssignAssetManager, which assigns ManagedByPersonId as the manager.
    /// </summary>
    public class AssignManagedByToAssetParamsVM : BaseRuleActionParamsVM
    {
        public override int ActionType
        {
            get { return (int)Pelbefen.Shared.RuleActionTypeEnum.AssignAssetManager; }
        }
        /// <summary>
        /// Deserializes into this concrete class, so ManagedByPersonId comes back and the computed
        /// ActionType matches the class.
        /// </summary>
        public override AssignManagedByToAssetParamsVM FromJson(string value)
        {
            return JsonConvert.DeserializeObject<AssignManagedByToAssetParamsVM>(value);
        }

        /// <summary>
        /// Nullable so an unpicked person stays null and fails Required; a plain Guid would always
        /// pass that check.
        /// </summary>
        [Display(Name = "Person")]
        [Required(ErrorMessage = "Person is required!")]
        public Guid? ManagedByPersonId { get; set; }

      

    }
}
