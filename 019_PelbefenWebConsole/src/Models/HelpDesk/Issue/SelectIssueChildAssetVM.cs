/*
 * Holds the choice of an asset to attach under the parent issue. Both ids are nullable so that
 * Required rejects a missing selection instead of accepting an empty Guid.
 */
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.HelpDesk.Issue
{
    public class SelectIssueChildAssetVM : ModalContentVM
    {
        [Display(Name = "Asset type")]
        [Required(ErrorMessage = "Asset type is required!")]
        public Guid? AssetTypeId { get; set; }

        [Display(Name = "Asset")]
        [Required(ErrorMessage = "Asset is required!")]
        public Guid? AssetId { get; set; }
		
		public Guid ParentIssueId { get; set; }		
		
		
		public string FilterExpression { get; set; }

        public SelectIssueChildAssetVM() : base("Issues/SelectIssueChildAssetView")
        {

        }
    }
}
