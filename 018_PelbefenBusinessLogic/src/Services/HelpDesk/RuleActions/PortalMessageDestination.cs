/*
 * Internal portal message destinations, plus a public single-value ResumeAuthor enum.
 */
namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions
{
    internal enum PortalMessageDestination
    {
        PortalWWW,
        MobileDeviceServicedesk
    }
    public enum ResumeAuthor
    {
        LastCommentAuthor
    }
}
