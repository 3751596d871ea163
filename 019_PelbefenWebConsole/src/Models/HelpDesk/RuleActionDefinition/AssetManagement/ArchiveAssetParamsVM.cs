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
    /// Action type ArchiveAsset, which archives the asset. It has no own parameters.
    /// </summary>
    public class ArchiveAssetParamsVM : BaseRuleActionParamsVM
    {
        public override int ActionType
        {
            get { return (int)Pelbefen.Shared.RuleActionTypeEnum.ArchiveAsset; }
        }
        /// <summary>
        /// Returns the concrete type so the stored code survives a reload.
        /// </summary>
        public override ArchiveAssetParamsVM FromJson(string value)
        {
            return JsonConvert.DeserializeObject<ArchiveAssetParamsVM>(value);
        }

      
    }
}
