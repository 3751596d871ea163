/*
 * Extends the issue status condition create command with the id of its form definition.
 */
using System;
using Pelbefen.Web.DTO.HelpDesk.ConditionDefinition.Commands;

namespace Pelbefen.Web.DTO.Core.FormDefinitionCondition.Commands
{
    public class CreateIssueStatusFormConditionCommand : CreateIssueStatusConditionCommand
    {
        public Guid FormDefinitionId { get; set; }
    }
}
