/*
 * Holds a source attribute value and a destination attribute name, both nullable.
 */
namespace Pelbefen.BusinessLogic.CMDB.Services
{
    public class IdentificationParameters
    {
        public object? SourceAttributeValue
        {
            get; set;
        }
        public string? DestinationAttributeName
        {
            get; set;
        }

    }
}
