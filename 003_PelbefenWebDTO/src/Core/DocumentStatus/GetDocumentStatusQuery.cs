/*
 * Query for a document status, adding no members to BaseQuery.
 */
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.Core.DocumentStatus
{
    public class GetDocumentStatusQuery : BaseQuery
    {
    }
}
