/*
 * Shared base of the creation and update DTOs. It names the CI type and the attribute by Guid and
 * carries the layout section, order index, required flag, label, control options and default
 * value.
 */
using Pelbefen.Web.DTO.Common;
using System;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.DTO.CMDB.AssetCITypeFormAttribute
{
    public class AssetCITypeFormAttributeForManipulationDto : BaseDto
    {
        [Required(ErrorMessage = "You should fill out a {0}.")]
        public Guid CITypeId { get; set; }

        [Required(ErrorMessage = "You should fill out a {0}.")]
        public Guid AttributeId { get; set; }

        public int LayoutOrderIndex { get; set; }
        public int LayoutSectionNumber { get; set; }
        public bool AttributeRequired { get; set; }

        public string Label {  get; set; }

        public string ControlOptions { get; set; }
        public string DefaultValue { get; set; }
    }
}
