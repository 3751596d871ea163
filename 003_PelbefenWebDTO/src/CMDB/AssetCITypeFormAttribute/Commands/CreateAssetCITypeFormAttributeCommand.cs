/*
 * Command for attaching an attribute to a CI type: the type and attribute Guids plus a layout
 * position, without the label, options, default value or required flag that the manipulation DTO
 * has.
 */
using Pelbefen.Web.DTO.Common.Commands;
using System;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.DTO.CMDB.AssetCITypeFormAttribute.Commands
{
    public class CreateAssetCITypeFormAttributeCommand: CreateCommand
    {
        [Required(ErrorMessage = "You should fill out a {0}.")]
        public Guid CITypeId { get; set; }

        [Required(ErrorMessage = "You should fill out a {0}.")]
        public Guid AttributeId { get; set; }

        public int LayoutOrderIndex { get; set; }
        public int LayoutSectionNumber { get; set; }
    }
}
