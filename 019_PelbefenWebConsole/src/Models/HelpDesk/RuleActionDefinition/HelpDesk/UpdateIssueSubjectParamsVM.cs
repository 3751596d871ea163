/*
 * Holds the new subject text for the rule action with code 84. It serializes through the base
 * ToJson and FromJson restores it.
 */
using AutoMapper;

using Microsoft.AspNetCore.Components.Forms;

using Newtonsoft.Json;

using Pelbefen.Shared;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.Console.Models.CMDB.AssetCIType;
using Pelbefen.Web.Console.Models.Core.NotificationTemplate;
using Pelbefen.Web.Console.Models.Core.RuleActionDefinition.ActionParams;
using Pelbefen.Web.Console.Services;
using Pelbefen.Web.DTO.CMDB.CIRelationPermit;

using System;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.HelpDesk.RuleActionDefinition.HelpDesk
{
    public class UpdateIssueSubjectParamsVM : BaseRuleActionParamsVM
    {

        /// <summary>
        /// Required rejects a null or empty subject; there is no length limit here.
        /// </summary>
        [Display(Name = "Content")]
        [Required(ErrorMessage = "Content is required!")]
        public string Content { get; set; }


        public override int ActionType { get { return 84; } }

        /// <summary>
        /// The object returned is this class even though the declared type is the base, so
        /// ActionType stays 84.
        /// </summary>
        public override BaseRuleActionParamsVM FromJson(string value)
        {
            return JsonConvert.DeserializeObject<UpdateIssueSubjectParamsVM>(value);
        }
        public UpdateIssueSubjectParamsVM() : base()
        {

        }
    }
}
