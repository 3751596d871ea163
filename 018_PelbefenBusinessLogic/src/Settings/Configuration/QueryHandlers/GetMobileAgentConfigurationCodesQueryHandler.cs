/*
 * Gathers six mobile-agent configuration codes into one DTO. A single generator, created from the
 * injected data context and calling-user service, fills each property. The DTO is returned as the
 * only element of an OK result.
 */
using Pelbefen.Web.DTO.AgentsInventory;
using Pelbefen.Utilities;
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Services.AgentsInventory;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Shared.AgentsInventory;
using Pelbefen.Web.DTO.AgentsInventory.MobileAgents;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Settings.Configuration.Queries;

namespace Pelbefen.BusinessLogic.Settings.Configuration.QueryHandlers;

public class GetMobileAgentConfigurationCodesQueryHandler : IRequestHandler<GetMobileAgentConfigurationCodesQuery, ICommandResult>
{
    /// <summary>
    /// The context is not queried directly here; it is handed to the generator.
    /// </summary>
    private readonly DAOContext context;
    private readonly ICallingUserService callingUserService;

    public GetMobileAgentConfigurationCodesQueryHandler(DAOContext context, ICallingUserService callingUserService)
    {
        this.context = context;
        this.callingUserService = callingUserService;
    }

    public async Task<ICommandResult> Handle(GetMobileAgentConfigurationCodesQuery request, CancellationToken cancellationToken)
    {
        var mobileConfigurationCodeGenerator = new MobileConfigurationCodeGenerator(context, callingUserService);

        // Each generator call is awaited before the next begins, in the order written, so none of
        // them runs at the same time as another against the shared context. The device-owner code
        // is made twice: once with the simplified flag false for DeviceOwner, and once with it
        // true for DeviceOwnerSimplified.
        var codesDto = new MobileAgentConfigurationCodeValuesDto()
        {
            ApkUrl = await mobileConfigurationCodeGenerator.GenerateApkUrlCode(),
            Standard = await mobileConfigurationCodeGenerator.GenerateStandardCode(AgentActivationType.Standard),
            WorkProfile = await mobileConfigurationCodeGenerator.GenerateWorkProfileCode(),
            DeviceOwner = await mobileConfigurationCodeGenerator.GenerateDeviceOwnerCode(false),
            DeviceOwnerSimplified = await mobileConfigurationCodeGenerator.GenerateDeviceOwnerCode(true),
            KME = await mobileConfigurationCodeGenerator.GenerateKMECode()
        };

        return new CommandResult
        {
            Data = new[] {codesDto},
            CommandStatus = ResultStatus.OK
        };
    }
}
