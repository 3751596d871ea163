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
    /// Action type RemoveAssetLocationStructure, which removes the asset's location structure. It has no own parameters.
    /// </summary>
    public class RemoveAssetLocationStructureParamsVM : BaseRuleActionParamsVM
    {
        public override int ActionType
        {
            get { return (int)Pelbefen.Shared.RuleActionTypeEnum.RemoveAssetLocationStructure; }
        }
        /// <summary>
        /// Deserializes to this type so that ActionType stays after a load.
        /// </summary>
        public override BaseRuleActionParamsVM FromJson(string value)
        {
            return JsonConvert.DeserializeObject<RemoveAssetLocationStructureParamsVM>(value);
        }
    }
}
