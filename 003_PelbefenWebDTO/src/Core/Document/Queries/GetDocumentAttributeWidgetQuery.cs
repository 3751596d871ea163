/*
 * Query for a document's attribute widget, adding no members to BaseQuery.
 */
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.Core.Document.Queries
{
    public class GetDocumentAttributeWidgetQuery : BaseQuery
    {

    }
}
