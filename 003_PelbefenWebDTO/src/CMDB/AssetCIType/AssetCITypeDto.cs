/*
 * Read model of a CI type arranged as a tree: ParentId points upward and Children holds nested
 * types, so one instance can carry a whole subtree. Name and Description each come as a nullable
 * id, a TranslationDto and a translated string, while FullPathName has the object and the string
 * but no id.
 */
using Pelbefen.Web.DTO.Common;
using Pelbefen.Web.DTO.Settings.Translation;
using System;
using System.Collections.Generic;

namespace Pelbefen.Web.DTO.CMDB.AssetCIType
{
    public class AssetCITypeDto: BaseDto
    {
        public Guid Id { get; set; }
        public string NameTranslated { get; set; }

        public Guid? NameId { get; set; }
        public TranslationDto Name { get; set; }
        public Guid? IconFileResourceId { get; set; }
        public TranslationDto FullPathName { get; set; }

        public string FullPathNameTranslated { get; set; }

        public string DescriptionTranslated { get; set; }

        public Guid? DescriptionId { get; set; }
        public TranslationDto Description { get; set; }

        public Guid? ParentId { get; set; }

        /// <summary>
        /// Recursive: each child is itself an AssetCITypeDto, so serializing one instance walks
        /// every loaded level beneath it.
        /// </summary>
        public IEnumerable<AssetCITypeDto> Children { get; set; }

        public string Mask { get; set; }

        public int AwailableForAssetCI { get; set; }

        public string AssetListDisplayValueMask { get; set; }
        public Guid? SystemTypeCode { get; set; }
        public string Icon { get; set; }

        public int Importance { get; set; }

        public int HierarchyDepthToLoad { get; set; }
        public string Relations { get; set; }  
        public string Code  { get; set; }  


    }
}
