/*
 * Triggers one chosen rule against one asset on demand. Handle checks that the rule exists and
 * then that the asset exists, returning NotFound with a localized message for the first id that is
 * missing. When both exist, it runs a RulesInvoker for the AssetActionOnClick event, limited to
 * the requested rule id, and returns the asset id with a localized info message.
 */
using Pelbefen.BusinessLogic.Common;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Services.HelpDesk.Rules;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.AssetManagement.Assets;
using Pelbefen.Shared;
using Pelbefen.Utilities;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.RuleDefinition.Commands;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Localization;
using MediatR;

namespace Pelbefen.BusinessLogic.HelpDesk.RuleDefinition.CommandHandlers;

public class InvokeAssetRuleCommandHandler : IRequestHandler<InvokeAssetRuleCommand, ICommandResult>
{
    private readonly DAOContext context;
    private readonly IStringLocalizer<SharedResource> localizer;
    private readonly IServiceProvider serviceProvider;

    public InvokeAssetRuleCommandHandler(DAOContext context, IServiceProvider serviceProvider)
    {
        this.context = context;
        // GetService returns null when no localizer is registered; the ! only silences the
        // nullable warning.
        localizer = serviceProvider.GetService<IStringLocalizer<SharedResource>>()!;
        this.serviceProvider = serviceProvider;
    }

    public async Task<ICommandResult> Handle(InvokeAssetRuleCommand request, CancellationToken cancellationToken)
    {
        if (!await context.RuleDefinitionRepository.Exists(request.RuleId))
        {
            return new CommandResult(ResultStatus.NotFound, string.Format(localizer["Rule with Id [{0}] does not exist!"].Value, request.RuleId));
        }
        if (!await context.AssetRepository.Exists(request.AssetId))
        {
            return new CommandResult(ResultStatus.NotFound, string.Format(localizer["Asset with Id [{0}] does not exist!"].Value, request.AssetId));
        }
        var ruleName = await context.RuleDefinitionRepository.GetRuleName(request.RuleId);
        var asset = await context.AssetRepository.GetAsync(request.AssetId);

        // The Asset handed to the invoker carries only its Id; the asset loaded above is used only
        // in the message.
        RulesInvoker rulesInvoker = new(EventType.AssetActionOnClick, new Asset { Id = request.AssetId }, context, serviceProvider, request.RuleId);

        await rulesInvoker.Invoke();

        CommandResult ok = new(request.AssetId);

        // The info message is added under an empty key.
        ok.AddInfoMessage(string.Empty, string.Format(localizer["Rule [{0}] was triggered on asset [{1}]."].Value, ruleName, asset));

        return ok;
    }
}
