/*
 * Query for persons with absences; only AbsenceStart is required by type and defaults to
 * DateTime.MinValue if unset, while the end, excluded person, permission code, group and issue
 * filters may all be null.
 */
using Pelbefen.Shared;
using Pelbefen.Web.DTO.Common.Queries;
using System;

namespace Pelbefen.Web.DTO.Core.Person.Queries
{
  public class GetPersonsWithAbsencesListInlineListQuery : BaseListQuery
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
