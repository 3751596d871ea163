/*
 * Grid row for a rule action definition, with the rule relation, workflow action relation and
 * action type name as display strings.
 */
using Pelbefen.Web.DTO.Common;

namespace Pelbefen.Web.DTO.HelpDesk.RuleActionDefinition
{
    public class RuleActionDefinitionGridInlineDto : BaseDto
    {
        public Guid Id { get; set; }

        public string Name { get; set; }

        public int ActionCode { get; set; }

        public string RuleActionRelation { get; set; }

        public string WorkflowActionRelation { get; set; }

        public string ActionTypeName { get; set; }
    }
}
