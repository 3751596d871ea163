/*
 * List query filtered by organization id and contact id lists. Both are null by default.
 */
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.Core.Contact.Queries;

public class GetContactForListDataQuery : BaseListQuery
{
    public List<Guid> OrganizationIds { get; set; }
    public List<Guid> ContactIds { get; set; }
}
