/*
 * Builds the warehouse document numbering settings: the last auto number used for each document
 * kind, and the mask that shapes each kind's document number. Eleven keys are read one at a time
 * from the injected context's Configuration repository and combined into one
 * WarehouseDocumentConfigurationDto inside an OK CommandResult. A missing number becomes 0 and a
 * missing mask falls back to a fixed pattern, so even an empty configuration yields a fully filled
 * DTO.
 */
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Shared;
using Pelbefen.Utilities;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Settings.Configuration;
using Pelbefen.Web.DTO.Settings.Configuration.Queries;

namespace Pelbefen.BusinessLogic.Settings.Configuration.QueryHandlers;

public class GetWarehouseDocumentConfigurationQueryHandler : IRequestHandler<GetWarehouseDocumentConfigurationQuery, ICommandResult>
{
    private readonly DAOContext context;

    public GetWarehouseDocumentConfigurationQueryHandler(DAOContext context)
    {
        this.context = context;
    }

    public async Task<ICommandResult> Handle(GetWarehouseDocumentConfigurationQuery request, CancellationToken cancellationToken)
    {
        // Each lookup keeps the whole Data list. The Any() checks below choose between its first
        // row and the fallback.
        var rawLastWarehouseDocumentAutoNumber = await context.Configuration.GetByKey(ConfigurationKey.LastWarehouseDocumentAutoNumber);
        var LastWarehouseDocumentAutoNumber = rawLastWarehouseDocumentAutoNumber.Data;

        var rawLastWarehouseDocumentGRNAutoNumber = await context.Configuration.GetByKey(ConfigurationKey.LastWarehouseDocumentGRNAutoNumber);
        var LastWarehouseDocumentGRNAutoNumber = rawLastWarehouseDocumentGRNAutoNumber.Data;

        var rawLastWarehouseDocumentIGRNAutoNumber = await context.Configuration.GetByKey(ConfigurationKey.LastWarehouseDocumentIGRNAutoNumber);
        var LastWarehouseDocumentIGRNAutoNumber = rawLastWarehouseDocumentIGRNAutoNumber.Data;

        var rawLastWarehouseDocumentIGINAutoNumber = await context.Configuration.GetByKey(ConfigurationKey.LastWarehouseDocumentIGINAutoNumber);
        var LastWarehouseDocumentIGINAutoNumber = rawLastWarehouseDocumentIGINAutoNumber.Data;

        var rawLastWarehouseDocumentITAutoNumber = await context.Configuration.GetByKey(ConfigurationKey.LastWarehouseDocumentITAutoNumber);
        var LastWarehouseDocumentITAutoNumber = rawLastWarehouseDocumentITAutoNumber.Data;

        var rawLastWarehouseDocumentSTAutoNumber = await context.Configuration.GetByKey(ConfigurationKey.LastWarehouseDocumentSTAutoNumber);
        var LastWarehouseDocumentSTAutoNumber = rawLastWarehouseDocumentSTAutoNumber.Data;

        var rawWarehouseDocumentGRNMask = await context.Configuration.GetByKey(ConfigurationKey.WarehouseDocumentGRNMask);
        var WarehouseDocumentGRNMask = rawWarehouseDocumentGRNMask.Data;

        var rawWarehouseDocumentIGRNMask = await context.Configuration.GetByKey(ConfigurationKey.WarehouseDocumentIGRNMask);
        var WarehouseDocumentIGRNMask = rawWarehouseDocumentIGRNMask.Data;

        var rawWarehouseDocumentIGINMask = await context.Configuration.GetByKey(ConfigurationKey.WarehouseDocumentIGINMask);
        var WarehouseDocumentIGINMask = rawWarehouseDocumentIGINMask.Data;

        var rawWarehouseDocumentITMask = await context.Configuration.GetByKey(ConfigurationKey.WarehouseDocumentITMask);
        var WarehouseDocumentITMask = rawWarehouseDocumentITMask.Data;

        var rawWarehouseDocumentSTMask = await context.Configuration.GetByKey(ConfigurationKey.WarehouseDocumentSTMask);
        var WarehouseDocumentSTMask = rawWarehouseDocumentSTMask.Data;

        // Masks are returned as stored text, and the placeholders between percent signs, such as
        // %WarehouseCode% in "PZ/%AutoGRN%/%WarehouseCode%", are not expanded here.
        // LastWarehouseDocumentAutoNumber is the one counter among these keys with no mask of its
        // own.
        return new CommandResult
        {
            Data = new List<WarehouseDocumentConfigurationDto> {
                new WarehouseDocumentConfigurationDto{
                    // Stored numbers go through int.Parse, so a blank, non-numeric or out-of-range
                    // value throws instead of falling back. For example, "42" gives 42 but ""
                    // throws. Because a key with no entry also yields 0, a counter never stored
                    // reads the same as one stored as "0".
                    LastWarehouseDocumentAutoNumber = LastWarehouseDocumentAutoNumber.Any() ? int.Parse(LastWarehouseDocumentAutoNumber[0].Value) : 0,
                    LastWarehouseDocumentGRNAutoNumber = LastWarehouseDocumentGRNAutoNumber.Any() ? int.Parse(LastWarehouseDocumentGRNAutoNumber[0].Value) : 0,
                    LastWarehouseDocumentIGRNAutoNumber = LastWarehouseDocumentIGRNAutoNumber.Any() ? int.Parse(LastWarehouseDocumentIGRNAutoNumber[0].Value) : 0,
                    LastWarehouseDocumentIGINAutoNumber = LastWarehouseDocumentIGINAutoNumber.Any() ? int.Parse(LastWarehouseDocumentIGINAutoNumber[0].Value) : 0,
                    LastWarehouseDocumentITAutoNumber = LastWarehouseDocumentITAutoNumber.Any() ? int.Parse(LastWarehouseDocumentITAutoNumber[0].Value) : 0,
                    LastWarehouseDocumentSTAutoNumber = LastWarehouseDocumentSTAutoNumber.Any() ?  int.Parse(LastWarehouseDocumentSTAutoNumber[0].Value) : 0,
                    WarehouseDocumentGRNMask = WarehouseDocumentGRNMask.Any() ? WarehouseDocumentGRNMask[0].Value : "PZ/%AutoGRN%/%WarehouseCode%",
                    WarehouseDocumentIGRNMask = WarehouseDocumentIGRNMask.Any() ? WarehouseDocumentIGRNMask[0].Value : "PW/%AutoIGRN%/%WarehouseCode%",
                    WarehouseDocumentIGINMask = WarehouseDocumentIGINMask.Any() ? WarehouseDocumentIGINMask[0].Value : "RW/%AutoIGIN%/%WarehouseCode%",
                    WarehouseDocumentITMask = WarehouseDocumentITMask.Any() ? WarehouseDocumentITMask[0].Value : "Mm/%AutoIT%/%WarehouseCode%",
                    WarehouseDocumentSTMask = WarehouseDocumentSTMask.Any() ? WarehouseDocumentSTMask[0].Value : "REM/%AutoST%/%WarehouseCode%",
                }
            },
            CommandStatus = ResultStatus.OK
        };
    }
}
