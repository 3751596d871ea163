/*
 * Holds only a project's id and name, so it is lighter than ProjectDto.
 */
using Pelbefen.Web.DTO.Common;

namespace Pelbefen.Web.DTO.Project;

public class ProjectListInlineDto : BaseDto
{
    public Guid Id { get; set; }
    public string Name { get; set; }
}
