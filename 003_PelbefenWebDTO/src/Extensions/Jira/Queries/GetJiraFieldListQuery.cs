/*
 * Requests the Jira field list through MediatR, and the reply comes back as an ICommandResult
 * rather than a typed list.
 */
using MediatR;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.Extensions.Jira.Queries;

public class GetJiraFieldListQuery : DataQuery, IRequest<ICommandResult>
{
}
