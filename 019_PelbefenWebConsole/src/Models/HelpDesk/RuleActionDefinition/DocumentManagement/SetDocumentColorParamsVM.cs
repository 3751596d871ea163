/*
 * Holds the colour string for the rule action with code 82, which sets a document's colour. It
 * round-trips through JSON.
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

namespace Pelbefen.Web.Console.Models.HelpDesk.RuleActionDefinition.DocumentManagement
{
    public class SetDocumentColorParamsVM : BaseRuleActionParamsVM
    {
        /// <summary>
        /// Required only rejects null or empty text; the colour format is not checked here.
        /// </summary>
        [Display(Name = "Color")]
        [Required(ErrorMessage = "Color is required!")]
        public string Color { get; set; }

        public override int ActionType
        {
            get { return 82; }
        }

        /// <summary>
        /// Rebuilds this concrete class so that Color is restored and ActionType reads 82.
        /// </summary>
        public override SetDocumentColorParamsVM FromJson(string value)
        {
            return JsonConvert.DeserializeObject<SetDocumentColorParamsVM>(value);
        }
    }
}
