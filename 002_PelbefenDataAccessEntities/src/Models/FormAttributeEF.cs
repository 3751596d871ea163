/*
 * Places one attribute definition on a form, with its label, default value, filter, control
 * options, layout position, optional tab and selection view. Form attributes nest through Parent
 * and Children. The constructor gives each instance an empty condition set, an empty child list
 * and no tab.
 */
using Pelbefen.DataAccess.Entities.Models.UserSettings;

namespace Pelbefen.DataAccess.Entities.Models
{
    using System;
    
    public partial class FormAttributeEF : HorizonEntityBase
    {
        public FormAttributeEF()
        {
            this.FormAttributeCondition = new System.Collections.Generic.HashSet<FormAttributeConditionEF>();
            Children = new System.Collections.Generic.List<FormAttributeEF>();
            FormAttributeTabId = null;
        }
        public System.Guid FormId { get; set; }
        public System.Guid AttributeId { get; set; }
        public Nullable<System.Guid> ParentId { get; set; }
        public Nullable<System.Guid> FormAttributeTabId { get; set; }
        /// <summary>
        /// AttributeRequired is an int, not a bool, and this class does not define which values it
        /// takes.
        /// </summary>
        public int AttributeRequired { get; set; }
        public int LayoutOrderIndex { get; set; }
        public int LayoutSectionNumber { get; set; }
        public string DefaultValue { get; set; }
        public string DataFilter { get; set; }
        public string Label { get; set; }
        public string ControlOptions { get; set; }
        public Nullable<System.Guid> SelectViewDefinitionId { get; set; }

        public FormAttributeEF Parent { get; set; }
        /// <summary>
        /// Children is a concrete List while the other collections are ICollection, so callers can
        /// index into it and sort it in place.
        /// </summary>
        public System.Collections.Generic.List<FormAttributeEF> Children { get; set; }
        public UIViewDefinitionEF SelectViewDefinition { get; set; }

        public virtual AttributeDefinitionEF Attribute { get; set; }
        public virtual FormDefinitionEF Form { get; set; }
        public virtual FormAttributeTabEF FormAttributeTab { get; set; }
        public virtual System.Collections.Generic.ICollection<FormAttributeConditionEF> FormAttributeCondition { get; set; }
    }
}
