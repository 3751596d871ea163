/*
 * Carries no settings beyond the base ones. It fixes the action code at 51, and FromJson restores
 * the concrete class.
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
    public class RemoveAssetOrganizationalStructureParamsVM : BaseRuleActionParamsVM
    {
        public override int ActionType
        {
            get { return 51; }
        }
        /// <summary>
        /// The declared return type is the base class, but the object is this class, so ActionType
        /// still reads 51.
        /// </summary>
        public override BaseRuleActionParamsVM FromJson(string value)
        {
            return JsonConvert.DeserializeObject<RemoveAssetOrganizationalStructureParamsVM>(value);
        }
    }
}
