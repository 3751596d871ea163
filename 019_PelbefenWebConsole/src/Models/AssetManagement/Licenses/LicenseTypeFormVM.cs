/*
 * Backs the modal form for a license type, shown through LicenseTypes/LicenseTypeForm, and can be
 * filled from a license type DTO.
 */
using Pelbefen.Web.DTO.CMDB.Licenses.LicenseType;
using System;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.AssetManagement.Licenses
{
    public class LicenseTypeFormVM : ModalContentVM
    {
        public Guid Id { get; set; }
        [Display(Name = "Name")]
        public string? Name { get; set; }
        [Required]
        [Display(Name = "Disabled")]
        public bool Disabled { get; set; }

        public LicenseTypeFormVM() : base("LicenseTypes/LicenseTypeForm")
        {

        }

        /// <summary>
        /// Copies the id, name and disabled flag from the DTO.
        /// </summary>
        public LicenseTypeFormVM(LicenseTypeDto dto) : base("LicenseTypes/LicenseTypeForm")
        {
            Id = dto.Id;
            Name = dto.Name;
            Disabled = dto.Disabled;
        }
    }
}
