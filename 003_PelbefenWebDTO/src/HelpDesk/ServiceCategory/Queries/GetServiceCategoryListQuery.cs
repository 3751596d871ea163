using Pelbefen.Web.DTO.Common.Queries;
using System;

namespace Pelbefen.Web.DTO.HelpDesk.ServiceCategory.Queries;

/// <summary>
/// List query that can be narrowed to categories linked to one issue type; null means no type
/// filter.
/// </summary>
public class GetServiceCategoryListQuery : BaseListQuery
{
    /// <summary>
    /// Identifier of the target <see cref="Enums.HelpDesk.IssueType"/>
    /// </summary>
    public Guid? ServiceTypeId { get; set; }
}
