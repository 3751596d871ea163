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
    /// Action type LiquidateAsset, which liquidates the asset. It has no parameters of its own.
    /// </summary>
    public class LiquidateAssetParamsVM : BaseRuleActionParamsVM
    {
        public override int ActionType
        {
            get { return (int)Pelbefen.Shared.RuleActionTypeEnum.LiquidateAsset; }
        }
        /// <summary>
        /// Returns the concrete type, so the code round-trips.
        /// </summary>
        public override LiquidateAssetParamsVM FromJson(string value)
        {
            return JsonConvert.DeserializeObject<LiquidateAssetParamsVM>(value);
        }

       
    }
}
