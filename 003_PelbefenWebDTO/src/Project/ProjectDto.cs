/*
 * Read model of a project holding only its id, name and description.
 */
using Pelbefen.Web.DTO.Common;

namespace Pelbefen.Web.DTO.Project;

public class ProjectDto : BaseDto
{
    public Guid Id { get; set; }

    public string Name { get; set; }

    public string Description { get; set; }
}
