/*
 * Password change for a login at first use. It carries the login's identifiers and name alongside
 * the same three password fields and rules as the regular change request.
 */
using MediatR;
using Pelbefen.Web.DTO.Common.Commands;
using System.ComponentModel.DataAnnotations;
using System;

namespace Pelbefen.Web.DTO.Core.UserLogin.Commands;

public class ChangeUserLoginPasswordFirstTimeCommand : UpdateCommand
{
    [Required]
    public Guid DralaDexId { get; set; }
    [Required]
    public string UserLogin { get; set; }
    [Required]
    public Guid UserLoginId { get; set; }
    [Required(ErrorMessage = "Old password is required.")]
    [MaxLength(255)]
    public string OldPassword { get; set; }

    [Required(ErrorMessage = "New password is required.")]
    [MaxLength(255)]
    public string NewPassword { get; set; }

    /// <summary>
    /// Must equal NewPassword character for character, otherwise validation fails with "Passwords
    /// do not match."
    /// </summary>
    [Required(ErrorMessage = "Repeat a new password.")]
    [MaxLength(255)]
    [Compare("NewPassword", ErrorMessage = "Passwords do not match.")]
    public string RepeatedPassword { get; set; }
}
