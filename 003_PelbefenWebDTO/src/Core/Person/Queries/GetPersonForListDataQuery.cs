/*
 * Person list query with optional organization, person, id list and user group filters;
 * IncludeDisabled and AppendPersonsByIds are false unless set, and each Guid filter may be null.
 */
using MediatR;
using Pelbefen.Shared;
using Pelbefen.Web.DTO.Common.Queries;
using System;
using System.Collections.Generic;

namespace Pelbefen.Web.DTO.Core.Person.Queries
{
  public class GetPersonForListDataQuery : BaseListQuery
  {
    public Guid? OrganizationId { get; set; }
    public Guid? PersonId { get; set; }
    public List<Guid> PersonIds { get; set; }
    public bool IncludeDisabled { get; set; }
    public bool AppendPersonsByIds { get; set; }

    public Guid? ExcludedMembersOfUserGroupId { get; set; }

    public Guid? MembersOfUserGroupId { get; set; }

  }
}
