/*
 * Backs both the modal form for one software product and the rows of the software product grid,
 * rendered through SoftwareProducts/EditableSoftwareProductView.
 */
using Pelbefen.Web.DTO.CMDB.Licenses.SoftwareProduct;
using System;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.AssetManagement.Licenses
{
    public class SoftwareProductVM : ModalContentVM
    {
        public Guid? Id { get; set; }
        [Display(Name = "Name")]
        [Required(ErrorMessage = "Name is required!")]
        public string? SoftName { get; set; }

        public SoftwareProductVM() : base("SoftwareProducts/EditableSoftwareProductView")
        { }

        public SoftwareProductVM(SoftwareProductDto dto) : base("SoftwareProducts/EditableSoftwareProductView")
        {
            Id = dto.Id;
            // The DTO's Name is stored as SoftName, the property that the grid column and
            // LicenseInventoryVM.SoftwareName read.
            SoftName = dto.Name;
        }
    }
}
