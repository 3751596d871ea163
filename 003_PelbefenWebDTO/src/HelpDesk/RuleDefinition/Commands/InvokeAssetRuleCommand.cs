/*
 * MediatR request pairing a rule ID with an asset ID; both are required, answered by
 * ICommandResult.
 */
using MediatR;
using Pelbefen.Web.DTO.Common.Commands;
using System;

namespace Pelbefen.Web.DTO.HelpDesk.RuleDefinition.Commands;

public class InvokeAssetRuleCommand : IRequest<ICommandResult>
{
    public required Guid RuleId { get; set; }

    public required Guid AssetId { get; set; }
}
