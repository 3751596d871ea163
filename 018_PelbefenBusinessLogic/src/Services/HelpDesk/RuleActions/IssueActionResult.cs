/*
 * Outcome of an action on one issue: a success flag and, on failure, the error message.
 */
using System;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions
{
    public class IssueActionResult
    {
        public Guid? IssueId { get; set; }
        public bool Success { get; set; }
        public string? Error { get; set; }
    }
}
