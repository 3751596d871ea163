/*
 * Holds a request body and an optional context number for a queuable rule action with code 60.
 * Apart from the code, it mirrors the remove variant.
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
    public class ITMUpdatePersonToWorkstationAssignmentParamsVM : BaseRuleActionParamsVM
    {
        public string RequestBody { get; set; }
        /// <summary>
        /// Nullable, so JSON without this field leaves it null rather than zero.
        /// </summary>
        public int? ContextOfAssignmentPersonToAsset { get; set; }
        public override int ActionType { get { return 60; } }

        public override BaseRuleActionParamsVM FromJson(string value)
        {
            return JsonConvert.DeserializeObject<ITMUpdatePersonToWorkstationAssignmentParamsVM>(value);
        }


        /// <summary>
        /// Sets IsQueuable before any JSON values are applied, because Newtonsoft runs this
        /// parameterless constructor first.
        /// </summary>
        public ITMUpdatePersonToWorkstationAssignmentParamsVM() : base()
        {
            this.IsQueuable = true;
        }
    }
}
