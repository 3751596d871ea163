/*
 * A light id-and-name pair for a rule definition, used as a list item. It is filled from its DTO,
 * or left empty for the model binder.
 */
using Pelbefen.Web.DTO.HelpDesk.RuleDefinition;

namespace Pelbefen.Web.Console.Models.HelpDesk.RuleDefinition
{
    public class RuleDefinitionListInlineVM
    {

        public Guid Id { get; set; }

        public string Name { get; set; }

        public RuleDefinitionListInlineVM() { }

        public RuleDefinitionListInlineVM(RuleDefinitionListInlineDto dto)
        {
            Id = dto.Id;
            Name = dto.Name;
        }

    }
}
