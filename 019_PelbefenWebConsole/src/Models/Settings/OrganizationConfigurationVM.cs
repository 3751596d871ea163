/*
 * Form model holding the single GUSApiUserKey setting of the organization configuration page.
 */
using Microsoft.AspNetCore.Mvc.ModelBinding;
using System;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.Settings
{
    public class OrganizationConfigurationVM
    {

        [Display(Name = "GUSApiUserKey")]
        public string GUSApiUserKey { get; set; }
    }
}
