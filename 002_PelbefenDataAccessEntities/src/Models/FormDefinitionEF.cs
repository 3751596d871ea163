
/*
 * Describes a form that attributes, tabs and conditions belong to, with flags and int codes for
 * module, business object, type and alignment. It can also record who removed the form and when.
 * The constructor creates only the FormAttribute collection; the other collections stay null on a
 * new object until they are set or loaded.
 */
namespace Pelbefen.DataAccess.Entities.Models
{
    using System;
    
    public partial class FormDefinitionEF : HorizonEntityBase
    {
        public FormDefinitionEF()
        {
            this.FormAttribute = new System.Collections.Generic.HashSet<FormAttributeEF>();
        }

        public string Name { get; set; }
        public bool Default { get; set; }
        public int Module { get; set; }
        public int BusinessObject { get; set; }
        public Nullable<System.Guid> SystemFormCode { get; set; }
        public bool IsWorkflowForm { get; set; }
        public bool Agent { get; set; }
        public bool User { get; set; }
        public int Type { get; set; }
        public int AttributeAlignmentType { get; set; }
        public Nullable<System.Guid> RemovedById { get; set; }
        public UserIdentityEF RemovedBy { get; set; }
        public Nullable<System.DateTime> RemovedDate { get; set; }

        /// <summary>
        /// This collection and the tab and condition collections are virtual, unlike
        /// IssueFormDefinition and DocumentFormDefinition, so only these three can be overridden by
        /// an Entity Framework proxy.
        /// </summary>
        public virtual System.Collections.Generic.ICollection<FormAttributeEF> FormAttribute { get; set; }
        public  System.Collections.Generic.ICollection<IssueFormDefinitionEF> IssueFormDefinition { get; set; }
        public  System.Collections.Generic.ICollection<DocumentFormDefinitionEF> DocumentFormDefinition { get; set; }
        public virtual System.Collections.Generic.ICollection<FormAttributeTabEF> FormAttributeTab { get; set; }
        public virtual System.Collections.Generic.ICollection<FormDefinitionConditionEF> FormDefinitionCondition { get; set; }
    }
}
