/*
 * Password reset form with the user name, the new password entered twice and an optional tenant.
 */
using Microsoft.Extensions.Localization;
using System;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.Account
{
    public class ResetPasswordVM
    {
        [Display(Name = "User name(email)")]
        [DataType(DataType.EmailAddress)]
        [Required(ErrorMessage = "User name was not given!")]
        public string UserName { get; set; }

        /// <summary>
        /// MinLength counts characters, so "abc12" (5) fails with this message while "abc123" (6)
        /// passes.
        /// </summary>
        [DataType(DataType.Password)]
        [MinLength(6, ErrorMessage = "Password should contain at least 6 characters!")]
        [Required(ErrorMessage = "Password is required!")]
        public string NewPassword { get; set; }

        [DataType(DataType.Password)]
        [Required(ErrorMessage = "Password is required!")]
        public string RepeatedNewPassword { get; set; }
        public Guid? TenantId { get; set; }
    }
}
