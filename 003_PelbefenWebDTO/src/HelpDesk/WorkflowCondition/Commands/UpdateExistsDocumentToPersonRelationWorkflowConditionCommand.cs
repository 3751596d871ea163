/*
 * Workflow update payload for a document-to-person relation condition, with an optional integer
 * person selector, an optional document type and the expected result.
 */
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;
using System;

namespace Pelbefen.Web.DTO.HelpDesk.WorkflowCondition.Commands
{
    public class UpdateExistsDocumentToPersonRelationWorkflowConditionCommand : UpdateConditionCommand
    {
        public int? PersonAssignToIssueInContext { get; set; }
        public Guid? DocumentTypeId { get; set; }
        public bool ResultValue { get; set; }
    }
}
