/*
 * Holds the person id for the rule action that assigns a user to an asset. It serializes through
 * the base ToJson and is restored by FromJson.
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
    /// Action type AssignAssetUser, which assigns UsedByPersonId as the user of the asset.
    /// </summary>
    public class AssignUsedByToAssetParamsVM : BaseRuleActionParamsVM
    {
        public override int ActionType
        {
            get { return (int)Pelbefen.Shared.RuleActionTypeEnum.AssignAssetUser; }
        }
        /// <summary>
        /// Rebuilds this concrete class from stored JSON, so the person id and this class's
        /// ActionType survive a reload.
        /// </summary>
        public override AssignUsedByToAssetParamsVM FromJson(string value)
        {
            return JsonConvert.DeserializeObject<AssignUsedByToAssetParamsVM>(value);
        }

        /// <summary>
        /// Null until a person is picked; Required then fails, which a non-nullable Guid would
        /// never do.
        /// </summary>
        [Display(Name = "Person")]
        [Required(ErrorMessage = "Person is required!")]
        public Guid? UsedByPersonId { get; set; }

    }
}
