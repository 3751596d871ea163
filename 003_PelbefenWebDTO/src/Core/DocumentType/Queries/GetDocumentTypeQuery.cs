/*
 * Query for a document type, adding no members to BaseQuery.
 */
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.Core.DocumentType.Queries
{
    public class GetDocumentTypeQuery : BaseQuery
    {

    }
}
