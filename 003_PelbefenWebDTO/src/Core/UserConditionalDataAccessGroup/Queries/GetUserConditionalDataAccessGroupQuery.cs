/*
 * Single-item query that adds nothing to BaseQuery.
 */
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.Core.UserConditionalDataAccessGroup.Queries;

public class GetUserConditionalDataAccessGroupQuery : BaseQuery
{
}
