/*
 * Diagnostic handler that returns the incoming command unchanged as the result data. This lets a
 * caller see how the command looks after the request pipeline has processed it.
 */
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Settings.Diagnostics.Commands;

namespace Pelbefen.BusinessLogic.Settings.Diagnostics.CommandHandlers;

public class SanitizeActionFilterTestCommandHandler : IRequestHandler<SanitizeActionFilterTestCommand, ICommandResult>
{
    public async Task<ICommandResult> Handle(SanitizeActionFilterTestCommand request, CancellationToken cancellationToken)
    {
        // No status is set here, so the result keeps CommandResult's default.
        return new CommandResult()
        {
            Data = request
        };
    }
}
