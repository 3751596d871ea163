/*
 * Input for adding or changing an attribute's placement on a form. It refers to the form,
 * attribute, tab, parent and select view only by id, not by nested objects.
 */
using Pelbefen.Web.DTO.Common;
using System;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.DTO.Core.FormAttribute
{
    public class FormAttributeForManipulationDto : BaseDto
    {
        /// <summary>
        /// {0} is filled with the property name, so a missing value reads "You should fill out a
        /// FormId." Because Guid is a value type, Guid.Empty still satisfies this check.
        /// </summary>
        [Required(ErrorMessage = "You should fill out a {0}.")]
        public Guid FormId { get; set; }

        [Required(ErrorMessage = "You should fill out a {0}.")]
        public Guid AttributeId { get; set; }
        public Guid? FormAttributeTabId { get; set; }
        public Guid? ParentId { get; set; }
        public bool AttributeRequired { get; set; }
        public int LayoutOrderIndex { get; set; }
        public int LayoutSectionNumber { get; set; }
        public string DefaultValue { get; set; }
        public string DataFilter { get; set; }
        public string Label { get; set; }
        public string Mask { get; set; }
        public string ControlOptions { get; set; }
        public Guid? SelectViewDefinitionId { get; set; }
    }
}
