namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions.Common;

/// <summary>
/// Which assignment of a person to an asset an ITM action follows (ITMActionParams
/// .ContextOfAssignmentPersonToAsset): 0 the managing person, anything else the user.
/// </summary>
public enum ContextOfAssignmentPersonToAsset
{
    ManagedBy = 0,
    UsedBy = 1,
}
