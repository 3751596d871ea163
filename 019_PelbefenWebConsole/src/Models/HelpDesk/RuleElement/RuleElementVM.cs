/*
 * Describes one node of a rule. Its id string and element type can be set only through the
 * three-argument constructor. It also carries optional links to a parent condition or an action,
 * and type details for the node.
 */
namespace Pelbefen.Web.Console.Models.HelpDesk.RuleElement
{
    public class RuleElementVM
    {
        public RuleElementVM() { }

        public RuleElementVM(Guid id, string name, RuleElementType elementType)
        {
            Id = id.ToString();
            Name = name;
            ElementType = elementType;
        }

        /// <summary>
        /// The private setters fix Id and ElementType at construction. The parameterless
        /// constructor leaves Id null and ElementType at the enum's default value.
        /// </summary>
        public string Id { get; private set; }
        public string Name { get; set; }
        public RuleElementType ElementType { get; private set; }
        public Guid? ParentConditionId { get; set; }
        public Guid? ActionId { get; set; }
        public int ActionTypeId { get; set; }
        public int? ConditionTypeId { get; set; }
        public string ConditionTypeName { get; set; }
        public bool HasOnTrueCondition { get; set; }
        public bool HasOnFalseCondition { get; set; }
    }
}
