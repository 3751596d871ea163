/*
 * Query for document history that adds no members to BaseQuery.
 */
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.Core.DocumentHistory.Queries
{
    public class GetDocumentHistoryQuery : BaseQuery
    {

    }
}
