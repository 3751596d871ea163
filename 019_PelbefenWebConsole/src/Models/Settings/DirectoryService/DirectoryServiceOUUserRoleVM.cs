/*
 * Pairs one organizational unit with a user role, both held as string ids.
 */
using Microsoft.AspNetCore.Mvc.Rendering;
using Pelbefen.Web.Console.Models.Settings.DataSourceDefinitions;
using System;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.Settings.DirectoryService
{
    public class DirectoryServiceOUUserRoleVM
    {
        /// <summary>
        /// UIHint makes MVC render this property with the DirectoryServiceOUListTemplate editor or
        /// display template.
        /// </summary>
        [UIHint("DirectoryServiceOUListTemplate")]
        [Display(Name = "Organizational structure")]
        public string OuId { get; set; }

        [Display(Name = "Role")]
        public string UserRoleId { get; set; }
    }
}
