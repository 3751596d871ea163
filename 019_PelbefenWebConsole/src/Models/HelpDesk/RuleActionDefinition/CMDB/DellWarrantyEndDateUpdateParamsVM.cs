/*
 * Has no settings of its own. It fixes the action code at 72, and FromJson restores the concrete
 * class from the base fields in JSON.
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

namespace Pelbefen.Web.Console.Models.HelpDesk.RuleActionDefinition.CMDB
{
    public class DellWarrantyEndDateUpdateParamsVM : BaseRuleActionParamsVM
    {
        public override int ActionType { get { return 72; } }

        /// <summary>
        /// Only base fields are read back; the code 72 comes from the class itself, not from the
        /// JSON.
        /// </summary>
        public override BaseRuleActionParamsVM FromJson(string value)
        {
            return JsonConvert.DeserializeObject<DellWarrantyEndDateUpdateParamsVM>(value);
        }
    }
}
