/*
 * Modal asking for an asset type. Because AssetTypeId is nullable, Required fails when nothing is
 * chosen instead of binding Guid.Empty.
 */
using System;
using System.ComponentModel.DataAnnotations;
using Pelbefen.Web.Console.Models.Common;

namespace Pelbefen.Web.Console.Models.CMDB.Asset
{
    public class SelectAssetTypeVM : ModalContentVM
    {
        [Display(Name = "Asset type")]
        [Required(ErrorMessage = "Asset type is required!")]
        public Guid? AssetTypeId { get; set; }
        public SelectAssetTypeVM() : base("Assets/SelectAssetTypeView") { }
    }
}
