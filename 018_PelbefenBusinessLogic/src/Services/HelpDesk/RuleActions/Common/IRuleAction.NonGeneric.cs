namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions.Common
{
    public interface IRuleAction
    {
        /// <summary>
        /// Determines whether the rule is executed synchronously or is added to the queue for deferred execution.
        /// </summary>
        bool IsQueuable { get; set; }

        Task DoActionAsync();

        /// <summary>
        /// Counterpart to DoActionAsync, for the deferred execution that IsQueuable refers to.
        /// </summary>
        Task AddToQueueAsync();
    }
}
