/*
 * Parameter model for the rule action that deletes unfinished tasks. It adds one integer property
 * and the fixed action code to what it inherits.
 */
using Newtonsoft.Json;
using System.ComponentModel.DataAnnotations;
using Pelbefen.Web.Console.Models.Core.RuleActionDefinition.ActionParams;

namespace Pelbefen.Web.Console.Models.HelpDesk.RuleActionDefinition.MobileDevice
{
    public class DeletingUnfinishedTasksParamsVM : BaseRuleActionParamsVM
    {
        /// <summary>
        /// Plain int, so it is never null and needs no Required. When the property is absent from
        /// the JSON, it stays 0.
        /// </summary>
        public int MyProperty { get; set; }

        public override int ActionType
        {
            get
            {
                return (int)Shared.RuleActionTypeEnum.DeleteUnfinishedTasks;
            }
        }
        public override BaseRuleActionParamsVM FromJson(string value)
        {
            return JsonConvert.DeserializeObject<DeletingUnfinishedTasksParamsVM>(value);
        }
    }
}
