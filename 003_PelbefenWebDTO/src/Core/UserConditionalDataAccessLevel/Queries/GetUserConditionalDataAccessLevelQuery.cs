/*
 * Single-level query with no members beyond BaseQuery.
 */
using MediatR;
using Pelbefen.Shared;
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.Core.UserConditionalDataAccessLevel.Queries;

public class GetUserConditionalDataAccessLevelQuery : BaseQuery
{
}
