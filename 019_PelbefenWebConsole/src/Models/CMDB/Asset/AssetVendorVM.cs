using Pelbefen.Web.DTO.CMDB.AssetVendor;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.CMDB.Asset
{
    /// <summary>
    /// An asset vendor with its models, as the vendor grid and form show it.
    /// </summary>
    public class AssetVendorVM : ModalContentVM
    {
        public Guid? Id { get; set; }

        [Display(Name = "Name")]
        [Required(ErrorMessage = "Name is required!")]
        public string Name { get; set; }

        public List<AssetVendorModelVM> Models { get; set; } = new();
    }

    /// <summary>
    /// One model of an asset vendor.
    /// </summary>
    public class AssetVendorModelVM
    {
        public Guid? Id { get; set; }

        [Display(Name = "Name")]
        public string Name { get; set; }
    }
}
