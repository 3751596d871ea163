/*
 * Password change form: all three fields are required and capped at 255 characters.
 * RepeatedPassword must also equal NewPassword, or the Compare attribute attaches its mismatch
 * message to RepeatedPassword.
 */
using Microsoft.Extensions.Localization;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.Account
{
    public class PasswordChangeVM
    {
        [Display(Name = "Old password")]
        [Required(ErrorMessage = "Old password is required.")]
        [MaxLength(255)]
        [DataType(DataType.Password)]
        public string OldPassword { get; set; }

        [Display(Name = "New password")]
        [Required(ErrorMessage = "New password is required.")]
        [MaxLength(255)]
        [DataType(DataType.Password)]
        public string NewPassword { get; set; }


        [Display(Name = "Repeat password")]
        [Required(ErrorMessage = "Repeat a new password.")]
        [MaxLength(255)]
        [DataType(DataType.Password)]
        [Compare("NewPassword", ErrorMessage = "Passwords do not match.")]
        public string RepeatedPassword { get; set; }
    }
}
