/*
 * Extends the password-change form, inheriting its required, length and matching checks, and adds
 * the DralaDex and user-login ids plus the password policy.
 */
using Microsoft.AspNetCore.Mvc.ModelBinding;
using Microsoft.Extensions.Localization;
using System;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.Account
{
    public class ChangePasswordFirstTimeVM : PasswordChangeVM
    {
        public Guid DralaDexId { get; set; }

        public Settings.UserLoginPasswordPolicyConfigurationVM Policy { get; set; }

        public string UserLogin { get; set; }
        public Guid UserLoginId { get; set; }

    }
}
