/*
 * Same shape as the login lookup, keyed by a mail string and answered with an ICommandResult.
 */
using MediatR;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.Core.Person.Queries;

public class GetFirstPersonIdByMailQuery : IRequest<ICommandResult>
{
    public string Mail { get; set; }
}
