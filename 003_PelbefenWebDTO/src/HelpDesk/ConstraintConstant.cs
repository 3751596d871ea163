namespace Pelbefen.Web.DTO.HelpDesk;

/// <summary>
/// Length limits of text fields.
/// </summary>
public static class ConstraintConstant
{
    /// <summary>
    /// Same limit as the RuleActionType.ActionName column (255).
    /// </summary>
    public const int TextLength2 = 255;

    public const int LongTextLength3 = 4000;
}
