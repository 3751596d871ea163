/*
 * MediatR request pairing a rule ID with a document ID, answered by an ICommandResult.
 */
using MediatR;
using Pelbefen.Web.DTO.Common.Commands;
using System;

namespace Pelbefen.Web.DTO.HelpDesk.RuleDefinition.Commands;

public class InvokeDocumentRuleCommand: IRequest<ICommandResult>
{
    public Guid RuleId { get; set; }

    public Guid DocumentId { get; set; }
}
