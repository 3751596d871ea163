/*
 * A form attribute placement as returned to clients, covering its attribute definition, tab,
 * layout position, display settings, select view and current values. Parent and Children link
 * placements of this same type into a tree.
 */
using Pelbefen.Web.DTO.CMDB.AttributeDefinition;
using Pelbefen.Web.DTO.Common;
using Pelbefen.Web.DTO.Settings.UIViewDefinition;
using System;
using System.Collections.Generic;

namespace Pelbefen.Web.DTO.Core.FormAttribute
{
    public class FormAttributeDto : BaseDto
    {
        public Guid Id { get; set; }
        public Guid FormId { get; set; }
        public Guid? FormAttributeTabId { get; set; }
        public AttributeDefinitionDto Attribute { get; set; }
        public Guid? ParentId { get; set; }
        /// <summary>
        /// Parent is the object whose key is ParentId. Children has no initializer, so it stays
        /// null unless whoever builds the DTO fills it.
        /// </summary>
        public FormAttributeDto Parent { get; set; }
        public List<FormAttributeDto> Children { get; set; }
        public bool AttributeRequired { get; set; }
        public int LayoutOrderIndex { get; set; }
        public int LayoutSectionNumber { get; set; }
        public bool HasCondition { get; set; }
        public bool HasAnySubFormAttribute { get; set; }
        public string DefaultValue { get; set; }
        public string DataFilter { get; set; }
        public string Label { get; set; }
        public string Mask { get; set; }
        public string ControlOptions { get; set; }
        public Guid? SelectViewDefinitionId { get; set; }
        public UIViewDefinitionDto SelectViewDefinition { get; set; }
        public List<AttributeValueDto> AttributeValues { get; set; }
    }
}
