/*
 * Modal form model for an organization type, shown through the
 * OrganizationTypes/OrganizationTypeView view passed to the base class. Name is the only required
 * field, and Id stays null until it is assigned.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.Core
{
    public class OrganizationTypeVM : ModalContentVM
    {
        public OrganizationTypeVM() : base("OrganizationTypes/OrganizationTypeView")
        {
        }

        public Guid? Id { get; set; }

        [Display(Name = "Name")]
        [Required(ErrorMessage = "Name is required.")]
        public string? Name { get; set; }

        [Display(Name = "Description")]
        public string? Description { get; set; }

        public Guid? SystemCode { get; set; }
    }
}
