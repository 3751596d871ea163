/*
 * Create request for a project: Name is marked Required, and Description has no attribute.
 */
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.Project.Commands;

public class CreateProjectCommand : CreateCommand
{
    [Required]
    public string Name { get; set; }
    public string Description { get; set; }
}
