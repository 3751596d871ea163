/*
 * Holds whether issue confirmation is on and a day count.
 */
using Microsoft.AspNetCore.Mvc.Rendering;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.Settings
{
    public class IssueConfirmationConfigurationVM
    {
        [Display(Name = "Days")]
        public int Days { get; set; }

        [Display(Name = "Is on")]
        public bool IsOn { get; set; }
    }
}
