/*
 * List query for persons that adds optional filters to BaseListQuery: assignment to a document,
 * issue or issue context, a permission code, membership or non-membership of user groups,
 * organizations and structures, an agent flag and a Top count.
 */
using Pelbefen.Shared;
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.CMDB.Person.Queries
{
	public class GetPersonsListQuery : BaseListQuery
	{
		public Guid? AssignedToDocumentId { get; set; }
		public Guid? AssignedToIssueId { get; set; }
		public Guid? AssignedToIssueContextId { get; set; }
		public PermissionCode? WithPermissionCode { get; set; }
		public List<Guid>? MemberUserConditionalGroupIds { get; set; }
		public Guid? MembersUserGroupId { get; set; }
		public Guid? NoMembersUserGroupId { get; set; }
		public Guid? OrganizationId { get; set; }
		public List<Guid>? OrganizationalStructureIds { get; set; }
		public Guid? ReporterOrganizationId { get; set; }
		public bool IsAgent { get; set; }
		public int? Top { get; set; }
	}
}
