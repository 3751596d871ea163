/*
 * Holds the view name, database connection and target CI, relation and attribute ids for the rule
 * action that syncs CI relations from a database view. The values are stored through the base
 * ToJson, and FromJson rebuilds this class.
 */
using Microsoft.AspNetCore.Components.Forms;
using Newtonsoft.Json;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.Console.Models.Core.RuleActionDefinition.ActionParams;
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;


namespace Pelbefen.Web.Console.Models.HelpDesk.RuleActionDefinition.CMDB
{
    /// <summary>
    /// Parameters for action type GalratorCIRelationSyncFromDb, which syncs CI relations from a database view. All five
    /// settings are required.
    /// </summary>
    public class GalratorCIRelationSyncFromDbParamsVM : BaseRuleActionParamsVM
    {
        public override int ActionType { get { return (int)Pelbefen.Shared.RuleActionTypeEnum.GalratorCIRelationSyncFromDb; } }
        /// <summary>
        /// Deserializes into this class so that every id and the view name come back together.
        /// </summary>
        public override BaseRuleActionParamsVM FromJson(string value)
        {
            return JsonConvert.DeserializeObject<GalratorCIRelationSyncFromDbParamsVM>(value);
        }

       
        [DisplayName("Name of view")]
        [Required]
        public string NameOfView { get; set; }

        /// <summary>
        /// The ids are nullable, so an unpicked selector stays null and fails Required instead of
        /// passing as a default Guid.
        /// </summary>
        [DisplayName("Database connection")]
        [Required]
        public Guid? DatabaseConnectionId { get; set; }

        [DisplayName("CI type")]
        [Required]
        public Guid? TargetCITypeId { get; set; }

        [DisplayName("CI relation type")]
        [Required]
        public Guid? CIRelationTypeId { get; set; }

        [DisplayName("CI relation dictionary attribute")]
        [Required]
        public Guid? CIRelationDictionaryAttributeId { get; set; }

    }
}
