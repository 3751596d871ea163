/*
 * Modal model for choosing one asset to edit out of a list of asset ids. It is rendered by the
 * Assets/SelectAssetForEditView view.
 */
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.AssetManagement
{
    public class SelectAssetForEditVM : ModalContentVM
    {
        public SelectAssetForEditVM() : base("Assets/SelectAssetForEditView") { }
        public SelectAssetForEditVM(List<Guid> assetsIds) : base("Assets/SelectAssetForEditView")
        {
            AssetsIds = assetsIds;
        }

        /// <summary>
        /// Nullable so that a missing choice fails Required validation with the given message. A
        /// plain Guid would always hold a value and pass.
        /// </summary>
        [Display(Name = "Asset")]
        [Required(ErrorMessage = "Asset is required!")]
        public Guid? SelectedAssetId { get; set; }

        public List<Guid> AssetsIds { get; set; }
    }
}
