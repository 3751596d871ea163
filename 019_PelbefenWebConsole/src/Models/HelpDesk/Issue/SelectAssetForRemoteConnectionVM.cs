/*
 * Holds the asset chosen in a modal for a remote connection; a null AssetId fails validation.
 */
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.HelpDesk.Issue;

public class SelectAssetForRemoteConnectionVM : ModalContentVM
{
    [Display(Name = "Asset")]
    [Required(ErrorMessage = "Asset is required!")]
    public Guid? AssetId { get; set; }

    public SelectAssetForRemoteConnectionVM() : base("Issues/SelectAssetForRemoteConnectionView")
    {
    }
}
