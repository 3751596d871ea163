/*
 * MediatR request for one Jira user by string Id, answered with an ICommandResult rather than a
 * typed DTO.
 */
using MediatR;
using Pelbefen.Web.DTO.Common.Commands;
namespace Pelbefen.Web.DTO.Extensions.Jira.Queries;
public class GetJiraUserQuery : Utilities.DataQueries.DataQuery, IRequest<ICommandResult>
{
    public string Id { get; set; }
}
