
/*
 * Stores one condition on an issue comment template: a string operator between left and right
 * literal values, a nullable condition type and the required template Id.
 */
namespace Pelbefen.DataAccess.Entities.Models
{
    using System;
    
    public partial class IssueCommentTemplateConditionEF : HorizonEntityBase
    {
        public string Name { get; set; }
        public Nullable<int> ConditionType { get; set; }
        public string Operator { get; set; }
        public string LeftOperandValue { get; set; }
        public string RightOperandValue { get; set; }
        public System.Guid IssueCommentTemplateId { get; set; }

        public virtual IssueCommentTemplateEF IssueCommentTemplate { get; set; }
    }
}
