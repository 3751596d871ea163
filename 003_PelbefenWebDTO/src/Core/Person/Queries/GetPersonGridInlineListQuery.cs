/*
 * Person grid query with optional reporter organization, organization and view definition ids;
 * IncludeDisabled is false unless sent.
 */
using Pelbefen.Shared;
using Pelbefen.Web.DTO.Common.Queries;
using System;

namespace Pelbefen.Web.DTO.Core.Person.Queries
{
  public class GetPersonGridInlineListQuery : BaseListQuery
  {
    public Guid? ReporterOrganizationId { get; set; }

    public Guid? OrganizationId { get; set; }

    public bool IncludeDisabled { get; set; }

    public Guid? ViewDefinitionId { get; set; }
  }
}
