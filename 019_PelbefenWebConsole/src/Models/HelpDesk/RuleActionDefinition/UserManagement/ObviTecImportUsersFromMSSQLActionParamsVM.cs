/*
 * Parameter model for importing users from a database view. It holds an optional view name and
 * connection id, and carries its own action code.
 */
using Newtonsoft.Json;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using Pelbefen.Web.Console.Models.Core.RuleActionDefinition.ActionParams;

namespace Pelbefen.Web.Console.Models.HelpDesk.RuleActionDefinition.UserManagement
{
    public class ObviTecImportUsersFromMSSQLActionParamsVM : BaseRuleActionParamsVM
    {
        /// <summary>
        /// No validation attributes, so both properties may stay null through binding and
        /// serialization.
        /// </summary>
        [DisplayName("Name of view")]
        public string? NameofView { get; set; }
        [DisplayName("Database connection")]
        public Guid? DatabaseConnectionId { get; set; }
        public override int ActionType
        {
            get
            {
                return (int)Shared.RuleActionTypeEnum.ObviTecImportUsersFromMSSQL;
            }

        }
        public override BaseRuleActionParamsVM FromJson(string value)
        {
            return JsonConvert.DeserializeObject<ObviTecImportUsersFromMSSQLActionParamsVM>(value);
        }
    }
}
