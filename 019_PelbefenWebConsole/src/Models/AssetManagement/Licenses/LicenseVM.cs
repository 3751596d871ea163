/*
 * Backs the modal form for a license, rendered through Licenses/EditableLicenseView, which ties a
 * name to a license type and a software product.
 */
using Pelbefen.Web.DTO.CMDB.Licenses.LicenseInventory;
using System;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.AssetManagement.Licenses
{
    public class LicenseVM : ModalContentVM
    {
        public Guid Id { get; set; }

        [Display(Name = "Name")]
        [Required(ErrorMessage = "Name is required!")]
        public string LicenseName { get; set; }

        /// <summary>
        /// Nullable so that an empty selection stays null and fails the Required check; the
        /// LicenseType and SoftwareProduct objects are never set by this class.
        /// </summary>
        [Display(Name = "License type")]
        [Required(ErrorMessage = "License type is required!")]
        public Guid? LicenseTypeId { get; set; }

        public LicenseTypeVM LicenseType { get; set; }

        [Display(Name = "Software product")]
        [Required(ErrorMessage = "Software product is required!")]
        public Guid? SoftwareProductId { get; set; }

        public SoftwareProductVM SoftwareProduct { get; set; }

        public LicenseVM() : base("Licenses/EditableLicenseView")
        { }
    }
}
