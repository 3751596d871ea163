/*
 * Carries the answer to whether an issue can be closed. Yes() sets only CanClose, while No() sets
 * CanClose to false and records a reason and a message.
 */
namespace Pelbefen.BusinessLogic.HelpDesk.Services
{
    public class CanCloseIssueResult
    {
        public bool CanClose { get; set; }
        public CannotCloseIssuReason? CannotCloseReason { get; set; }
        public string? CannotCloseMessage { get; set; }

        public static CanCloseIssueResult Yes() => new() { CanClose = true };
        public static CanCloseIssueResult No(CannotCloseIssuReason reason, string message)
            => new() { CanClose = false, CannotCloseReason = reason, CannotCloseMessage = message };
    }
}
