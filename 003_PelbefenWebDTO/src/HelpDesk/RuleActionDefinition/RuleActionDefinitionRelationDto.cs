/*
 * Minimal id and name pair, without the BaseDto parent that the other DTOs here use.
 */
namespace Pelbefen.Web.DTO.HelpDesk.RuleActionDefinition
{
    public class RuleActionDefinitionRelationDto
    {
        public Guid Id { get; set; }

        public string Name { get; set; }
    }
}
