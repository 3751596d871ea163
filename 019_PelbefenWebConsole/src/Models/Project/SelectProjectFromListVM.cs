using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.Project;

/// <summary>
/// Dialog choosing one project out of the given ones.
/// </summary>
public class SelectProjectFromListVM : ModalContentVM
{
    public SelectProjectFromListVM() { }

    public SelectProjectFromListVM(List<Guid> projectIds)
    {
        ProjectIds = projectIds ?? new List<Guid>();
    }

    public List<Guid> ProjectIds { get; set; } = new();

    [Display(Name = "Project")]
    [Required(ErrorMessage = "Project is required!")]
    public Guid? SelectedProjectId { get; set; }
}
