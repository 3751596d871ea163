/*
 * Task template definition read model with a name, a description and an int ItmId, on BaseDto.
 */
using Pelbefen.Web.DTO.Common;

namespace Pelbefen.Web.DTO.Automation
{
    public class TaskTemplateDefinitionDto : BaseDto
    {
        public string Name { get; set; }
        public string Description { get; set; }
        public int ItmId { get; set; }
    }
}
