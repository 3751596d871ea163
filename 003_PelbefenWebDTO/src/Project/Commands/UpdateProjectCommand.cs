/*
 * Update request for a project, with the same fields and Required rule as the create request.
 */
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.Project.Commands;

public class UpdateProjectCommand : UpdateCommand
{
    [Required]
    public string Name { get; set; }
    public string Description { get; set; }
}
