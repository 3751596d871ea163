/*
 * Holds a Windows credential's name and description for grid rows; Name is required, and the modal
 * opens the Windows credentials view.
 */
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.Settings;

public class CredentialsWindowsGridInlineVM : ModalContentVM
{
    public Guid? Id { get; set; }

    [Display(Name = "Name")]
    [Required(ErrorMessage = "Name is required.")]
    public string Name { get; set; }

    [Display(Name = "Description")]
    public string? Description { get; set; }

    public CredentialsWindowsGridInlineVM() : base("CredentialsWindows/CredentialsWindowsView")
    {
    }
}
