
/*
 * Stores one condition on a form attribute: a string operator between a left operand and a right
 * literal value. The left operand is given either as a literal value or as a reference to an
 * attribute definition.
 */
namespace Pelbefen.DataAccess.Entities.Models
{
    using System;
    
    public partial class FormAttributeConditionEF : HorizonEntityBase
    {
        public string Name { get; set; }
        public Nullable<int> ConditionType { get; set; }
        public string Operator { get; set; }
        public string LeftOperandValue { get; set; }
        public Nullable<System.Guid> LeftOperandAttributeId { get; set; }
        public string RightOperandValue { get; set; }
        public System.Guid FormAttributeId { get; set; }
    
        public virtual FormAttributeEF FormAttribute { get; set; }
        public virtual AttributeDefinitionEF LeftOperandAttribute { get; set; }

    }
}
