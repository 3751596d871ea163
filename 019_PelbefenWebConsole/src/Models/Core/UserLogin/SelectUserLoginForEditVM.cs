/*
 * Modal view model for choosing which of a person's user logins to edit.
 */
namespace Pelbefen.Web.Console.Models.Core.UserLogin;
using System.ComponentModel.DataAnnotations;

public class SelectUserLoginForEditVM : ModalContentVM
{
    [Display(Name = "User login")]
    [Required(ErrorMessage = "User login is required!")]
    public Guid? SelectedUserLoginId { get; set; }

    public Guid PersonId { get; set; }

    public SelectUserLoginForEditVM() : base("UserLogins/SelectUserLoginView")
    {
    }

    public SelectUserLoginForEditVM(Guid personId) : base("UserLogins/SelectUserLoginView")
    {
        this.PersonId = personId;
    }
}
