/*
 * Holds the name and description of the project dialog and turns them into a create or update
 * command. The create command leaves out the Id.
 */
using Pelbefen.Web.DTO.Project;
using Pelbefen.Web.DTO.Project.Commands;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.Project;

/// <summary>
/// Create/edit form of a project.
/// </summary>
public class ProjectFormVM : ModalContentVM
{
    public ProjectFormVM() { }

    public ProjectFormVM(ProjectDto dto)
    {
        Id = dto.Id;
        Name = dto.Name;
        Description = dto.Description;
    }

    public Guid Id { get; set; }

    [Display(Name = "Name")]
    [Required(ErrorMessage = "Name is required!")]
    public string Name { get; set; }

    [Display(Name = "Description")]
    public string Description { get; set; }

    public CreateProjectCommand GetCreateProjectCommand() => new()
    {
        Name = Name,
        Description = Description,
    };

    /// <summary>
    /// Sends Id as it was bound, so a form posted without an id targets Guid.Empty.
    /// </summary>
    public UpdateProjectCommand GetUpdateProjectCommand() => new()
    {
        Id = Id,
        Name = Name,
        Description = Description,
    };
}
