/*
 * Reasons an issue cannot be closed. None is the zero value, so it is the enum's default.
 */
namespace Pelbefen.BusinessLogic.HelpDesk.Services
{
    public enum CannotCloseIssuReason
    {
        None,
        NotAssignedPerson,
        NoResponseFromAllAcceptances,
        SubIssuesNotClosed,
        NoWorkTimeEntry,
        NoReporter,
        NotAllTaskTemplateCompleted
    }
}
