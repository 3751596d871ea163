/*
 * Holds an optional organizational structure id and a flag for taking the structure from used by;
 * neither is marked required. ActionType is 50, and FromJson rebuilds this type from stored JSON.
 */
using Newtonsoft.Json;
using Pelbefen.Web.Console.Models.Core.RuleActionDefinition.ActionParams;
using System;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.HelpDesk.RuleActionDefinition.AssetManagement
{
    public class SetAssetOrganizationalStructureParamsVM: BaseRuleActionParamsVM
    {
        [Display(Name ="Organizational structure")]
        public Guid? OrganizationalStructureId { get; set; }


        [Display(Name = "Organizational structure from used by")]
        public bool OrganizationalStructureFromUsedBy { get; set; }

		public override int ActionType => 50;
		public override BaseRuleActionParamsVM FromJson(string value)
		{
			return JsonConvert.DeserializeObject<SetAssetOrganizationalStructureParamsVM>(value);
		}
	}
}
