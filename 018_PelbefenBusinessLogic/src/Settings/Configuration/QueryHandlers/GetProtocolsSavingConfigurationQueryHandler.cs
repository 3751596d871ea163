/*
 * Reads two protocol-saving settings from the injected data context: whether protocols are saved
 * on disk, and the physical path. Both are returned together in one DTO inside an OK result.
 */
using Pelbefen.Utilities;
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Shared;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Settings.Configuration;
using Pelbefen.Web.DTO.Settings.Configuration.Queries;

namespace Pelbefen.BusinessLogic.Settings.Configuration.QueryHandlers;

public class GetProtocolsSavingConfigurationQueryHandler : IRequestHandler<GetProtocolsSavingConfigurationQuery, ICommandResult>
{
    private readonly DAOContext context;

    public GetProtocolsSavingConfigurationQueryHandler(DAOContext context)
    {
        this.context = context;
    }

    public async Task<ICommandResult> Handle(GetProtocolsSavingConfigurationQuery request, CancellationToken cancellationToken)
    {
        var saveProtocolOnDisk = (await context.Configuration.GetByKey(ConfigurationKey.SaveProtocolOnDisk)).Data;
        var ProtocolPhisicalPath = (await context.Configuration.GetByKey(ConfigurationKey.ProtocolPhisicalPath)).Data;

        return new CommandResult
        {
            Data = new[] {new ProtocolsSavingConfigurationDto {
                // true.ToString() is "True" and the string comparison is case-sensitive, so the
                // flag is set only for that exact text. A missing entry gives false, and a missing
                // path gives an empty string.
                SaveProtocolOnDisk = saveProtocolOnDisk.Any() ? saveProtocolOnDisk[0].Value == true.ToString() : false,
                ProtocolPhisicalPath = ProtocolPhisicalPath.Any() ? ProtocolPhisicalPath[0].Value : ""
            }},
            CommandStatus = ResultStatus.OK
        };
    }
}
