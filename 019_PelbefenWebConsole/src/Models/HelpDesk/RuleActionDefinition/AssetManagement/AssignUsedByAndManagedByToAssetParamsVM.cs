/*
 * Holds the one person id that the rule action writes as both the asset's user and its manager.
 * The value round-trips through FromJson and the base ToJson.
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
    /// Action type AssignAssetUserAndManager, which sets one person as both user and manager.
    /// </summary>
    public class AssignUsedByAndManagedByToAssetParamsVM : BaseRuleActionParamsVM
    {
        public override int ActionType
        {
            get { return (int)Pelbefen.Shared.RuleActionTypeEnum.AssignAssetUserAndManager; }
        }
        /// <summary>
        /// Newtonsoft fills UsedByAndManagedByPersonId on a fresh instance of this class; the
        /// covariant return type still overrides the base method.
        /// </summary>
        public override AssignUsedByAndManagedByToAssetParamsVM FromJson(string value)
        {
            return JsonConvert.DeserializeObject<AssignUsedByAndManagedByToAssetParamsVM>(value);
        }

        /// <summary>
        /// Nullable on purpose: null means nothing was chosen and fails Required, while a
        /// non-nullable Guid would pass validation.
        /// </summary>
        [Display(Name = "Person")]
        [Required(ErrorMessage = "Person is required!")]
        public Guid? UsedByAndManagedByPersonId { get; set; }



    }
}
