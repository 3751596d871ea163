using MediatR;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Common.Queries;
using System;

namespace Pelbefen.Web.DTO.HelpDesk.ServiceCategory.Queries;

/// <summary>
/// Looks up the system category code of one category. The result comes back wrapped in
/// ICommandResult, not as a bare Guid.
/// </summary>
public class GetServiceCategoryCodeByCategoryIdQuery : IRequest<ICommandResult>
{
    /// <summary>
    /// An unique identifier of the target Service category
    /// </summary>
    public Guid ServiceCategoryId { get; set; }
}
