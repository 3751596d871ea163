/*
 * Attribute value type specialized for documents, adding no members of its own.
 */
using Pelbefen.Domain.Entities.CMDB.Attributes;

namespace Pelbefen.Domain.Entities.Core.Documents
{
    public class DocumentAttributeValue : AttributeValue<Document> { }
}
