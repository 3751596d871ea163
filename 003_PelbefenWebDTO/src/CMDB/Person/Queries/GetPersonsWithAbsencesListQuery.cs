/*
 * List query for persons with absences. AbsenceStart is non-nullable while AbsenceEnd may be null,
 * and it also has optional exclusion, permission, user-group and issue filters.
 */
using Pelbefen.Shared;
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.CMDB.Person.Queries
{
	public class GetPersonsWithAbsencesListQuery : BaseListQuery
	{
		public Guid? ExcludePersonId { get; set; }
		public DateTime AbsenceStart { get; set; }
		public DateTime? AbsenceEnd { get; set; }
		public PermissionCode? WithPermissionCode { get; set; }

		public Guid? UserGroupId { get; set; }
		public Guid? AssignedToIssueId { get; set; }
		public Guid? AssignedToIssueContextId { get; set; }
	}
}
