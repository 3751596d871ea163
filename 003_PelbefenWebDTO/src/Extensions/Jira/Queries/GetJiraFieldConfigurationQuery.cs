using MediatR;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.Extensions.Jira.Queries;

/// <summary>
/// Create-screen fields of a Jira project and issue type.
/// </summary>
public class GetJiraFieldConfigurationQuery : DataQuery, IRequest<ICommandResult>
{
    public string ProjectKey { get; set; }
    public string IssueTypeId { get; set; }
}
