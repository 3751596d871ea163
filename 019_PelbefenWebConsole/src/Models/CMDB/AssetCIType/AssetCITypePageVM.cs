/*
 * Holds three nested models for one page, each created empty so a new instance never starts with
 * null members.
 */
using Pelbefen.Web.Console.Models.Settings.Translation;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.CMDB.AssetCIType
{
    public class AssetCITypePageVM
    {
        [Required]
        public AssetCITypeUpdateVM CIType { get; set; } = new();

        /// <summary>
        /// Nullable, yet it starts as an empty instance, so it is null only when something assigns
        /// null.
        /// </summary>
        public ParentAssetCITypeVM? Parent { get; set; } = new();

        public ImageUploadVM ImageUpload { get; set; } = new();
    }
}
