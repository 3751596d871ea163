/*
 * Describes a license type for display and for nesting in LicenseInventoryVM and LicenseVM; unlike
 * the form model, its Id is nullable and it opens no modal.
 */
using Pelbefen.Web.DTO.CMDB.Licenses.LicenseType;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.AssetManagement.Licenses
{
    public class LicenseTypeVM
    {
        public System.Guid? Id { get; set; }

        [Display(Name = "Name")]
        public string? Name { get; set; }

        [Display(Name = "Disabled")]
        public bool Disabled { get; set; }
        public LicenseTypeVM()
        {
        }

        public LicenseTypeVM(LicenseTypeDto dto)
        {
            Id = dto.Id;
            Name = dto.Name;
            Disabled = dto.Disabled;
        }
    }
}
