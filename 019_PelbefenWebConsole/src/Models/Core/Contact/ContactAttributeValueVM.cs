/*
 * Contact-specific attribute value view model that adds no members and passes both its
 * constructors to AttributeValueVM: one empty, one filled from an AttributeValueDto.
 */
using Microsoft.AspNetCore.Mvc.Rendering;

using Pelbefen.Web.Console.Models.CMDB;
using Pelbefen.Web.Console.Models.CMDB.AttributeDefinition;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition;

namespace Pelbefen.Web.Console.Models.Core.Contact
{
    public class ContactAttributeValueVM : AttributeValueVM
    {
        public ContactAttributeValueVM() : base()
        {
        }

        public ContactAttributeValueVM(AttributeValueDto v) : base(v)
        {
        }
    }
}
