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
    /// Action type 119, which liquidates the asset. It has no parameters of its own.
    /// </summary>
    public class LiquidateAssetParamsVM : BaseRuleActionParamsVM
    {
        public override int ActionType
        {
            get { return 119; }
        }
        /// <summary>
        /// Returns the concrete type, so code 119 round-trips.
        /// </summary>
        public override LiquidateAssetParamsVM FromJson(string value)
        {
            return JsonConvert.DeserializeObject<LiquidateAssetParamsVM>(value);
        }

       
    }
}
