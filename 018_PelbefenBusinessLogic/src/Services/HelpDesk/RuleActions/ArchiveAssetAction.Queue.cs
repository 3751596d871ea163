namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions
{
    public partial class ArchiveAssetAction
    {
        /// <summary>
        /// Asset actions have no queue table of their own (the rule action queue holds issue
        /// actions), so a queued archive runs at once.
        /// </summary>
        public Task AddToQueueAsync()
        {
            return DoActionAsync();
        }
    }
}
