/*
 * Read model of a rule action definition: its id, action code, name, description and raw
 * parameters string.
 */
using Pelbefen.Web.DTO.Common;

namespace Pelbefen.Web.DTO.HelpDesk.RuleActionDefinition
{
    public class RuleActionDefinitionDto : BaseDto
    {
        public Guid Id { get; set; }

        public int ActionCode { get; set; }

        public string Name { get; set; }

        public string Description { get; set; }

        public string Parameters { get; set; }
    }
}
