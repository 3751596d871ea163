/*
 * Read model that places one attribute definition on a CI type's form. The section number and
 * order index give its layout slot, and a per-form label, default value, control options string
 * and required flag sit beside the nested AttributeDefinitionDto.
 */
using Pelbefen.Web.DTO.CMDB.AttributeDefinition;
using Pelbefen.Web.DTO.Common;
using System;

namespace Pelbefen.Web.DTO.CMDB.AssetCITypeFormAttribute
{
    public class AssetCITypeFormAttributeDto : BaseDto
    {
        public Guid Id { get; set; }
        public Guid AssetCITypeId { get; set; }
        public AttributeDefinitionDto Attribute { get; set; }
        public int LayoutSectionNumber { get; set; }
        public int LayoutOrderIndex { get; set; }
        public bool AttributeRequired { get; set; }
        public bool HasCondition { get; set; }
        public string Label { get; set; }
        public string ControlOptions { get; set; }
        public string DefaultValue { get; set; }

    }
}
