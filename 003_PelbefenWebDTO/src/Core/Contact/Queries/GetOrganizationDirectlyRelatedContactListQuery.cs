/*
 * List query for the contacts of one organization; its OrganizationId is non-nullable.
 */
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.Core.Contact.Queries
{
	public class GetOrganizationDirectlyRelatedContactListQuery : BaseListQuery
	{
		public Guid OrganizationId { get; set; }
	}
}
