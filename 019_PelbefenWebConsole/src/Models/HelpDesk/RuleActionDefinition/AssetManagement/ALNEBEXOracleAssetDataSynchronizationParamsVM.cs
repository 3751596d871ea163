/*
 * Parameters for an asset data synchronization rule action: the view name, the database connection
 * and the asset type, all required. ActionType fixes the action code at 135. FromJson rebuilds
 * this type from its stored JSON text.
 */
using Newtonsoft.Json;
using Pelbefen.Web.Console.Models.Core.RuleActionDefinition.ActionParams;
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.HelpDesk.RuleActionDefinition.AssetManagement
{
    public class ALNEBEXOracleAssetDataSynchronizationParamsVM: BaseRuleActionParamsVM
    {
        [DisplayName("Name of view")]
        [Required(ErrorMessage = "Name of view is required!")]
        public string NameofView { get; set; }


        [DisplayName("Database connection")]
        [Required(ErrorMessage = "Database connection is required!")]
        public Guid? DatabaseConnectionId { get; set; }

        [DisplayName("Asset type")]
        [Required(ErrorMessage = "Asset type is required!")]
        public Guid? AssetTypeId { get; set; }

		public override int ActionType => 135;

		public override BaseRuleActionParamsVM FromJson(string value)
		{
			return JsonConvert.DeserializeObject<ALNEBEXOracleAssetDataSynchronizationParamsVM>(value);
		}
	}
}
