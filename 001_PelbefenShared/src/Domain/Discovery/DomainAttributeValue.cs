/*
 * Copies the four value slots of any IDomainAttributeValue into a concrete instance through
 * Create.
 */
namespace Pelbefen.Shared.Domain.Discovery
{
	/// <summary>
	/// Dozwolone wartości:
	/// ByteValue
	/// StringValue
	/// StringValueArray
	/// ByteValueArray
	/// </summary>
	public class DomainAttributeValue : IDomainAttributeValue
    {
        public byte[] ByteValue { get; set; }
        public string StringValue { get; set; }
        public string[] StringValueArray { get; set; }
        public byte[][] ByteValueArray { get; set; }
        public static DomainAttributeValue Create(IDomainAttributeValue value)
        {
            // Array fields are copied by reference, so the copy shares its arrays with the source;
            // a null argument throws NullReferenceException.
            return new DomainAttributeValue
            {
                ByteValue = value.ByteValue,
                ByteValueArray = value.ByteValueArray,
                StringValue = value.StringValue,
                StringValueArray = value.StringValueArray
            };
        }
        
    }
}
