/*
 * List query with an optional user identity id.
 */
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.Core.UserConditionalDataAccessGroup.Queries;

public class GetUserConditionalDataAccessGroupListQuery : BaseListQuery
{
    public Guid? UserIdentityId { get; set; }
}
