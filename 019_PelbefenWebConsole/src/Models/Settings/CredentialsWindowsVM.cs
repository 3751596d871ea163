/*
 * Holds the Windows credential edit form shown in the Windows credentials modal. Name and Username
 * are required, while Description and Password may stay empty, and the password renders as a
 * masked field.
 */
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.Settings;

public class CredentialsWindowsVM : ModalContentVM
{
    public Guid? Id { get; set; }

    [Display(Name = "Name")]
    [Required(ErrorMessage = "Name is required.")]
    public string Name { get; set; }

    [Display(Name = "Description")]
    public string? Description { get; set; }

    [Display(Name = "Username")]
    [Required(ErrorMessage = "Username is required.")]
    public string Username { get; set; }

    [Display(Name = "Password")]
    [DataType(DataType.Password)]
    public string? Password { get; set; }

    public CredentialsWindowsVM() : base("CredentialsWindows/CredentialsWindowsView")
    {
    }
}
