/*
 * Parameter model for importing users from an external database view. It holds a view name and a
 * connection id, and neither is validated. Labels come from System.ComponentModel's DisplayName,
 * not Display.
 */
using Newtonsoft.Json;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using Pelbefen.Web.Console.Models.Core.RuleActionDefinition.ActionParams;

namespace Pelbefen.Web.Console.Models.HelpDesk.RuleActionDefinition.UserManagement
{
    public class MiveLinImportUsersFromExternalDbActionParamsVm : BaseRuleActionParamsVM
    {
        /// <summary>
        /// Nullable and without Required, so null is accepted and stored as a JSON null.
        /// </summary>
        [DisplayName("Name of view")]
        public string? NameofView { get; set; }
        [DisplayName("Database connection")]
        public Guid? DatabaseConnectionId { get; set; }
        public override int ActionType
        {
            get
            {
                return (int)Shared.RuleActionTypeEnum.MiveLinImportUsersFromExternalDb;
            }

        }
        public override BaseRuleActionParamsVM FromJson(string value)
        {
            return JsonConvert.DeserializeObject<MiveLinImportUsersFromExternalDbActionParamsVm>(value);
        }
    }
}
