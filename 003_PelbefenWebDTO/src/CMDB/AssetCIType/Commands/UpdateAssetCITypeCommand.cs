/*
 * Update input for a CI type that carries the same members as the create command, including
 * UserDefined and FullPathNameId, which the read model lacks. NameId must be supplied, since
 * [Required] on the nullable Guid rejects null; every other Guid reference on this type may be
 * null, and the translation objects may be omitted.
 */
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Settings.Translation;
using System;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.DTO.CMDB.AssetCIType.Commands
{
    public class UpdateAssetCITypeCommand: UpdateCommand
    {
        [Required]
        public Guid? NameId { get; set; }
        public TranslationDto? Name { get; set; }
        public Guid? DescriptionId { get; set; }
        public TranslationDto? Description { get; set; }
        public Guid? IconFileResourceId { get; set; }
        public Guid? ParentId { get; set; }
        public bool UserDefined { get; set; }
        public Guid? SystemTypeCode { get; set; }

        public string Mask { get; set; }

        public int AwailableForAssetCI { get; set; }
        public Guid? FullPathNameId { get; set; }

        public string Icon { get; set; }

        public int Importance { get; set; }

        public int HierarchyDepthToLoad { get; set; }

        public string AssetListDisplayValueMask { get; set; }
        public string Code { get; set; }

    }
}
