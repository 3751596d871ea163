using Pelbefen.Web.DTO.Project;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.Project;

/// <summary>
/// One project as the projects grid and issue forms show it.
/// </summary>
public class ProjectVM
{
    public ProjectVM() { }

    public ProjectVM(ProjectDto dto)
    {
        Id = dto.Id;
        Name = dto.Name;
        Description = dto.Description;
    }

    public Guid Id { get; set; }

    /// <summary>
    /// The project's id under the name the project filter sends.
    /// </summary>
    public Guid ProjectId => Id;

    [Display(Name = "Name")]
    public string Name { get; set; }

    [Display(Name = "Description")]
    public string Description { get; set; }
}
