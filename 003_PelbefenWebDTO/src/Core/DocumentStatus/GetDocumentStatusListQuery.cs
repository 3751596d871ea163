/*
 * List query for document statuses, adding no members to BaseListQuery.
 */
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.Core.DocumentStatus
{
    public class GetDocumentStatusListQuery : BaseListQuery
    {
    }
}
