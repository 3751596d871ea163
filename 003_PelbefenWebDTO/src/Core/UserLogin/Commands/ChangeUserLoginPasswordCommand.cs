/*
 * Password change request for an existing login, checked by DataAnnotations before use.
 */
using MediatR;
using UpdateCommand = Pelbefen.Web.DTO.Common.Commands.UpdateCommand;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.DTO.Core.UserLogin.Commands;

public class ChangeUserLoginPasswordCommand : UpdateCommand
{
    [Required(ErrorMessage = "Old password is required.")]
    [MaxLength(255)]
    public string OldPassword { get; set; }

    [Required(ErrorMessage = "New password is required.")]
    [MaxLength(255)]
    public string NewPassword { get; set; }

    /// <summary>
    /// Compare tests this value against NewPassword and reports on this field, so "abc" against
    /// "abd" fails with "Passwords do not match."; MaxLength lets null through, leaving that case
    /// to Required.
    /// </summary>
    [Required(ErrorMessage = "Repeat a new password.")]
    [MaxLength(255)]
    [Compare("NewPassword", ErrorMessage = "Passwords do not match.")]
    public string RepeatedPassword { get; set; }
}
