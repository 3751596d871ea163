/*
 * Modal model for choosing one organization from OrganizationList. The caller supplies the partial
 * view name, and OrganizationId is required, so a null id fails model validation with
 * "Organization is required!".
 */
using System.ComponentModel.DataAnnotations;
using AutoMapper;
using Pelbefen.Web.DTO.Core.Organization;

namespace Pelbefen.Web.Console.Models.Core.Organization
{
    public class SelectOrganizationVM : ModalContentVM
    {
        public List<OrganizationVM> OrganizationList { get; set; }

        [Display(Name = "Organization")]
        [Required(ErrorMessage = "Organization is required!")]
        public Guid? OrganizationId { get; set; }

        public SelectOrganizationVM(string contentPartialViewName) : base(contentPartialViewName)
        {
        }

    }
}
