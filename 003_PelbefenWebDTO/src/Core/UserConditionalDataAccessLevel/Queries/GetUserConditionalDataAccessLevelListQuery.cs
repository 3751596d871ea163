/*
 * List query with an optional conditional data access group id, left null when not given.
 */
using MediatR;
using Pelbefen.Shared;
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.Core.UserConditionalDataAccessLevel.Queries;

public class GetUserConditionalDataAccessLevelListQuery : BaseListQuery
{
    public Guid? ConditionalDataAccessGroupId { get; set; }
}
