using Pelbefen.BusinessLogic.Services.HelpDesk.Issues;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions.Common
{
    public partial class IssueAction
    {
        private IssueCommentEmailService issueCommentEmailService;

        /// <summary>
        /// The comment renderer of the {Comments...} placeholders, made on first use with this action's context.
        /// </summary>
        private IssueCommentEmailService _issueCommentEmailService
            => issueCommentEmailService ??= new IssueCommentEmailService(context);
    }
}
