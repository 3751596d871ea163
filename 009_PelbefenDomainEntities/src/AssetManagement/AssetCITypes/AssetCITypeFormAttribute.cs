/*
 * Places one attribute definition on an asset CI type's form. It stores a required flag, layout
 * section and order, label, control options, a default value and a condition flag. The class is
 * marked Obsolete, so every use of it raises a compiler warning with the given message.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using System.Text.Json.Serialization;
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Domain.Entities.Common;

namespace Pelbefen.Domain.Entities.AssetManagement.AssetCITypes
{
    [Obsolete("User form definition instead")]
    public class AssetCITypeFormAttribute : BaseModel
    {
        /// <summary>
        /// Here the ForeignKey attribute sits on the navigation and names AssetCITypeId as its key.
        /// JsonIgnore keeps this object, and Attribute below, out of JSON, so only the two ids are
        /// written.
        /// </summary>
        [JsonIgnore]
        [ForeignKey(nameof(AssetCITypeId))]
        public AssetCIType AssetCIType { get; set; }
        public Guid AssetCITypeId { get; set; }

        /// <summary>
        /// The foreign key is declared on AttributeId and names the navigation, which is
        /// called Attribute.
        /// </summary>
        [ForeignKey(nameof(Attribute))]
        public Guid AttributeId { get; set; }
        [JsonIgnore]
        public AttributeDefinition Attribute { get; set; }

        public bool AttributeRequired { get; set; }

        /// <summary>
        /// Layout placement is stored as a section number and an order index within it, and both
        /// default to 0.
        /// </summary>
        public int LayoutSectionNumber { get; set; }

        public int LayoutOrderIndex { get; set; }

        /// <summary>
        /// Starts false, so a row has no condition until the flag is set.
        /// </summary>
        public bool HasCondition { get; set; } = false;

        public string Label { get; set; }

        public string ControlOptions { get; set; }

        public string DefaultValue { get; set; }
    }
}
