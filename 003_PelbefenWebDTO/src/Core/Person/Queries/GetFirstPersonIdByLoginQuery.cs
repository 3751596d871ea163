/*
 * MediatR request keyed by login, whose answer is an ICommandResult rather than a bare id.
 */
using MediatR;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.Core.Person.Queries;

public class GetFirstPersonIdByLoginQuery : IRequest<ICommandResult>
{
    public string Login { get; set; }
}
