/*
 * Builds the mobile-agent MDM settings from two general values read from configuration and six
 * configuration codes produced by a MobileConfigurationCodeGenerator. Handle fills an
 * MDMConfigurationDto step by step and awaits each read and each generator call in turn. It
 * returns the DTO as the only item in an OK CommandResult. The generator is created on each call
 * from the same injected DAOContext and calling-user service.
 */
using Pelbefen.Web.DTO.AgentsInventory;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Services.AgentsInventory;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Shared;
using Pelbefen.Shared.AgentsInventory;
using Pelbefen.Utilities;
using Pelbefen.Web.DTO.AgentsInventory.MobileAgents;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Settings.Configuration.Queries;
using MediatR;

namespace Pelbefen.BusinessLogic.Settings.Configuration.QueryHandlers;

public class GetMDMConfigurationQueryHandler(
    DAOContext context,
    ICallingUserService callingUserService) : IRequestHandler<
        GetMDMConfigurationQuery, ICommandResult>
{
    private readonly DAOContext context = context;
    private readonly ICallingUserService callingUserService = callingUserService;

    public async Task<ICommandResult> Handle(
        GetMDMConfigurationQuery request,
        CancellationToken cancellationToken)
    {
        var result = new MDMConfigurationDto();

        result.General = new MobileAgentConfigurationGeneralDto();

        // The default passed is "False". The flag is true only when the returned text equals
        // "True" exactly, because string == is ordinal and case-sensitive, so "true" or "1" read
        // as false.
        result.General.MobileAgentAutomaticUpdate = await context.Configuration.GetValueByKey(
            ConfigurationKey.MobileAgentAutomaticUpdate,
            false.ToString() ?? string.Empty) == (true.ToString() ?? string.Empty);

        result.General.MobileAgentCurrentVersionCode = await context.Configuration.GetValueByKey(
            ConfigurationKey.MobileAgentCurrentVersionCode,
            "1131");

        var codeGenerator = new MobileConfigurationCodeGenerator(context, callingUserService);

        // These awaits run one after another, not at the same time. DeviceOwner and
        // DeviceOwnerSimplified differ only in the boolean passed to GenerateDeviceOwnerCode.
        result.ConfigurationCodes = new MobileAgentConfigurationCodeValuesDto()
        {
            ApkUrl = await codeGenerator.GenerateApkUrlCode(),
            Standard = await codeGenerator.GenerateStandardCode(
                AgentActivationType.Standard),
            WorkProfile = await codeGenerator.GenerateWorkProfileCode(),
            DeviceOwner = await codeGenerator.GenerateDeviceOwnerCode(false),
            DeviceOwnerSimplified = await codeGenerator.GenerateDeviceOwnerCode(true),
            KME = await codeGenerator.GenerateKMECode()
        };

        return new CommandResult
        {
            Data = new List<MDMConfigurationDto> { result },
            CommandStatus = ResultStatus.OK
        };
    }
}
