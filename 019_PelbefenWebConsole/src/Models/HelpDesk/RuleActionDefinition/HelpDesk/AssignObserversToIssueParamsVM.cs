/*
 * Chooses the observers a rule adds to a ticket: explicit person ids, persons related through CI
 * relation types, a person picked by ticket context, a relation context id and an AssignMe flag.
 * FromJson only deserializes the concrete type.
 */
using Newtonsoft.Json;
using Pelbefen.Shared;
using Pelbefen.Web.Console.Models.CMDB.DataSource.SynchronizationConfig;
using Pelbefen.Web.Console.Models.Core.NotificationTemplate;
using Pelbefen.Web.Console.Models.Core.RuleActionDefinition.ActionParams;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.HelpDesk.RuleActionDefinition.HelpDesk
{
    public class AssignObserversToIssueParamsVM : BaseRuleActionParamsVM
    {
        /// <summary>
        /// Both lists start as null rather than empty, so callers must check for null before
        /// enumerating them.
        /// </summary>
        [Display(Name = "Persons")]
        public List<Guid>? PersonIds { get; set; } = null;

        [Display(Name = "Persons related to CI given relation")]
        public List<Guid>? PersonsRelatedToCIRelationTypeIds { get; set; } = null;

        [Display(Name = "Related person with ticket in context")]
        public int? IssuePersonRelationContext { get; set; }
        public Guid? RelationContextId { get; set; }
        public bool AssignMe { get; set; }


        public override int ActionType => (int)RuleActionTypeEnum.AssignObserversToTicket;
        public override BaseRuleActionParamsVM FromJson(string value)
        {
            return Newtonsoft.Json.JsonConvert.DeserializeObject<AssignObserversToIssueParamsVM>(value);
        }
    }
}
