/*
 * Root of the commands here: as a MediatR IRequest, each one is handled to produce an
 * ICommandResult.
 */
using MediatR;

namespace Pelbefen.Web.DTO.Common.Commands
{
	public class Command : IRequest<ICommandResult>
	{
	}
}
