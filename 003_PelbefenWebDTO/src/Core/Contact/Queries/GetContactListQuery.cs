/*
 * List query for contacts with optional filters by person, organizations, issue assignment and
 * phone number, plus flags for contacts without a person or organization and for excluding empty
 * mails.
 */
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.Core.Contact.Queries
{
	public class GetContactListQuery : BaseListQuery
	{
		public Guid? PersonId { get; set; }
		public List<Guid>? OrganizationIds { get; set; }
		public Guid? AssignedToIssueId { get; set; }
		public Guid? AssignedToIssueContextId { get; set; }
		public bool NotAssignedToAnyPerson { get; set; }
		public bool NotAssignedToAnyOrganization { get; set; }
		public bool ExcludeEmptyMails { get; set; }
		public string? PhoneNumber { get; set; }
	}
}
