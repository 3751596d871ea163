using MediatR;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.Extensions.Jira.Queries;

/// <summary>
/// Components of a Jira project whose name contains Search.
/// </summary>
public class GetComponentListQuery : DataQuery, IRequest<ICommandResult>
{
    public string ProjectKey { get; set; }
    public string? Search { get; set; }
}
