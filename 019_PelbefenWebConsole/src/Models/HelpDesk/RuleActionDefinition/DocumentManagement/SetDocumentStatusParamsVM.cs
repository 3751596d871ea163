/*
 * Holds the target status id for the rule action that sets a document's status. It writes its own
 * JSON directly with Newtonsoft instead of going through the base ToJson.
 */
using AutoMapper;

using Microsoft.AspNetCore.Components.Forms;

using Newtonsoft.Json;

using Pelbefen.Shared;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.Console.Models.Core.NotificationTemplate;
using Pelbefen.Web.Console.Models.Core.RuleActionDefinition.ActionParams;
using Pelbefen.Web.Console.Services;
using Pelbefen.Web.DTO.CMDB.CIRelationPermit;

using System;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.HelpDesk.RuleActionDefinition.DocumentManagement
{
    /// <summary>
    /// Action type SetDocumentStatus, which sets a document's status to StatusId.
    /// </summary>
    public class SetDocumentStatusParamsVM : BaseRuleActionParamsVM
    {
        public override int ActionType
        {
            get { return (int)Pelbefen.Shared.RuleActionTypeEnum.SetDocumentStatus; }
        }

        /// <summary>
        /// A non-nullable Guid with no Required attribute, so a missing JSON field leaves the
        /// default Guid and validation does not flag it.
        /// </summary>
        public Guid StatusId { get; set; }

        public override SetDocumentStatusParamsVM FromJson(string value)
        {
            return JsonConvert.DeserializeObject<SetDocumentStatusParamsVM>(value);
        }

        public override string ToJson()
        {
            // Default Newtonsoft output of every public readable property, including the get-only
            // ActionType, with no settings from the base class applied.
            return JsonConvert.SerializeObject(this);
        }
    }
}
