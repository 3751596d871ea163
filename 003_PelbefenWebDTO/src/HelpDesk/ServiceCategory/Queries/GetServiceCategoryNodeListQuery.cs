using System;
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.HelpDesk.ServiceCategory.Queries;

/// <summary>
/// Returns the nodes of one tree level. A null ParentId asks for the level with no parent.
/// </summary>
public class GetServiceCategoryNodeListQuery : BaseListQuery
{
    /// <summary>
    /// Identifier of the target <see cref="Enums.HelpDesk.ServiceCategory"/>
    /// </summary>
    public Guid? ParentId { get; set; }
}
