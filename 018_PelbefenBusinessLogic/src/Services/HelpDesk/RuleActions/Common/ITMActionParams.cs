/*
 * Holds one rule action's request body, queuing flag and optional integer context value.
 */
namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions.Common
{
    public class ITMActionParams
    {
        public string RequestBody { get; set; }
        public bool IsQueuable { get; set; }
        public int? ContextOfAssignmentPersonToAsset { get; set; }
    }
}
