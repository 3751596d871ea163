/*
 * Attribute value model for persons that adds nothing to its base class. The DTO constructor only
 * forwards the value to the base constructor.
 */
using Pelbefen.Web.DTO.CMDB.AttributeDefinition;
using Pelbefen.Web.Console.Models.CMDB;

namespace Pelbefen.Web.Console.Models.Core.Person
{
    public class PersonAttributeValueVM : AttributeValueVM
    {
        public PersonAttributeValueVM()
        {

        }

        public PersonAttributeValueVM(AttributeValueDto v) : base(v)
        {
            
        }
    }   
}
