/*
 * Holds a request body and an optional context number for a queuable rule action with code 61. It
 * differs from its update counterpart only in that code.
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
    public class ITMRemovePersonToWorkstationAssignmentParamsVM : BaseRuleActionParamsVM
    {
        /// <summary>
        /// Free text stored as is; nothing in this class checks or parses it.
        /// </summary>
        public string RequestBody { get; set; }

        public int? ContextOfAssignmentPersonToAsset { get; set; }
        public override int ActionType { get { return 61; } }

        public override BaseRuleActionParamsVM FromJson(string value)
        {
            return JsonConvert.DeserializeObject<ITMRemovePersonToWorkstationAssignmentParamsVM>(value);
        }

        /// <summary>
        /// Newtonsoft calls this constructor when FromJson rebuilds the object, so loaded instances
        /// start out queuable as well.
        /// </summary>
        public ITMRemovePersonToWorkstationAssignmentParamsVM() : base()
        {
            this.IsQueuable = true;
        }
    }
}
