/*
 * Update command carrying attribute placement inputs for one form. It can optionally target a
 * parent attribute and set an integer alignment type.
 */
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Core.FormAttribute;
using Pelbefen.Shared;
using System;
using System.Collections.Generic;

namespace Pelbefen.Web.DTO.Core.FormDefinition.Commands
{
    [SanitizeIgnore]
    public class UpdateFormAttributesCommand : UpdateCommand
    {
        public Guid FormId { get; set; }
        public Guid? ParentAttributeId { get; set; }
        public int? AttributeAlignmentType { get; set; }
        public List<FormAttributeForManipulationDto> Attributes { get; set; }
    }
}
