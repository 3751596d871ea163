/*
 * Reads the MobileAgentResetPasswordToken configuration entry and returns it as a Guid in a
 * one-element array, or an empty array when the key has no entry. The status is OK in both cases.
 */
using Pelbefen.Utilities;
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Shared;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Settings.Configuration.Queries;

namespace Pelbefen.BusinessLogic.Settings.Configuration.QueryHandlers;

public class GetAgentResetPasswordTokenQueryHandler : IRequestHandler<GetAgentResetPasswordTokenQuery, ICommandResult>
{
    private readonly DAOContext context;

    public GetAgentResetPasswordTokenQueryHandler(DAOContext context)
    {
        this.context = context;
    }

    public async Task<ICommandResult> Handle(GetAgentResetPasswordTokenQuery request, CancellationToken cancellationToken)
    {
        var configurations = (await context.Configuration.GetByKey(ConfigurationKey.MobileAgentResetPasswordToken)).Data;

        if(configurations.Count == 0)
        return new CommandResult { Data = Array.Empty<object>(), CommandStatus = ResultStatus.OK };
        // Only the first entry is used. Its stored text must be a GUID string, because the Guid
        // constructor throws on any other text.
        return new CommandResult { Data = new[] {new Guid(configurations[0].Value)}, CommandStatus = ResultStatus.OK };
    }
}
