/*
 * Holds a task template's name, description and ItmId. Both non-empty constructors assign a new
 * random Id: one takes the id alone, and the other copies Name and Description from an
 * ITMTaskTemplateDto and stores the DTO's Id in ItmId.
 */
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Web.DTO.Automation;

namespace Pelbefen.Domain.Entities.Automation;

public class TaskTemplateDefinitionDO : BaseModel
{
    public string Name { get; set; }
    public string Description { get; set; }
    public int ItmId { get; set; }

    public TaskTemplateDefinitionDO(){}

    public TaskTemplateDefinitionDO(int itmId)
    {
        Id = Guid.NewGuid();
        this.ItmId = itmId;
    }

    public TaskTemplateDefinitionDO(ITMTaskTemplateDto _template)
    {
        Id = Guid.NewGuid();
        this.Name = _template.Name;
        this.Description = _template.Description;
        this.ItmId = _template.Id;
    }
}
