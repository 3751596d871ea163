/*
 * Form model with two security settings: a switch for encrypting passwords in configuration files,
 * and the allowed HTML tags held as one string.
 */
using Microsoft.AspNetCore.Mvc.ModelBinding;
using System;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.Settings
{
    public class SecurityConfigurationVM
    {
        [Display(Name = "Encrypt configuration file passwords")]
        public bool EncryptConfigurationFilePasswords { get; set; }

        [Display(Name = "Allowed HTML tags")]
        public string AllowedHTMLTags { get; set; }
    }
}
