/*
 * Modal model for choosing an application, shown with MobileDevicePolicies/SelectApplicationView.
 * It carries a name and package name plus an id and icon id that stay null until set.
 */
using Microsoft.AspNetCore.Http;
using System;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.AgentInventory.MobileAgentPolicies
{
    public class SelectApplicationVM : ModalContentVM
    {
        public Guid? Id { get; set; }

        [Display(Name = "Application Name")]
        public string Name { get; set; }

        public Guid? IconId { get; set; }

        [Display(Name = "Package name")]
        public string PackageName { get; set; }

        public SelectApplicationVM() : base("MobileDevicePolicies/SelectApplicationView") { }
    }
}
