/*
 * Entity for a task template definition holding a required Name, an optional Description and the
 * integer ItmId. It has no navigations.
 */
using Pelbefen.DataAccess.Entities.ModelPartials;

namespace Pelbefen.DataAccess.Entities.Models;

public class TaskTemplateDefinitionEF : HorizonEntityBase
{
    public string Name { get; set; }
    public string? Description { get; set; }
    public int ItmId { get; set; }
}
