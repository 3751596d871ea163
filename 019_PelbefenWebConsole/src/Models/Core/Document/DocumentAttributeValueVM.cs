/*
 * A document-specific AttributeValueVM that adds no members. Both constructors only hand off to
 * the base class, and the second passes an AttributeValueDto along.
 */
using Pelbefen.Web.Console.Models.CMDB;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition;

namespace Pelbefen.Web.Console.Models.Core.Document
{
    public class DocumentAttributeValueVM : AttributeValueVM
    {
        public DocumentAttributeValueVM()
        {
        }

        public DocumentAttributeValueVM(AttributeValueDto v) : base(v)
        {
        }
    }
}
