using MediatR;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.HelpDesk.ServiceCategory.Queries;

/// <summary>
/// Resolves a category by its full path. FullPath is declared non-null, but no validation attribute
/// enforces that.
/// </summary>
public class GetServiceCategoryIdByFullPathQuery : IRequest<ICommandResult>
{

    /// <summary>
    /// The full path of the target Service category
    /// </summary>
    public string FullPath { get; set; } = null!;
}
