using Pelbefen.Shared.Common;

namespace Pelbefen.Utilities.Others;

/// <summary>
/// Derives the business-object category (a BusinessObjectType value) of events, rules and rule
/// actions from their module when none was given.
/// </summary>
public static class BusinessObjectHelper
{
    /// <summary>
    /// Gives businessObject when it is set; otherwise the business object the module works on,
    /// or null for a module without one.
    /// </summary>
    public static int? DeterminateBusinessObject(MHModule module, int? businessObject)
    {
        if (businessObject.HasValue)
        {
            return businessObject;
        }

        BusinessObjectType? result = module switch
        {
            MHModule.HelpDesk or MHModule.HelpDesk or MHModule.HelpDesk or MHModule.HelpDesk
                or MHModule.HelpDesk or MHModule.CMDB => BusinessObjectType.Issue,
            MHModule.CMDB or MHModule.AssetManagement or MHModule.AssetManagement or MHModule.AssetManagement => BusinessObjectType.Asset,
            MHModule.DocumentManagement or MHModule.DocumentManagement or MHModule.DocumentManagement or MHModule.DocumentManagement => BusinessObjectType.Document,
            MHModule.KnowledgeBase => BusinessObjectType.KnowledgeBasePost,
            MHModule.Structures or MHModule.Structures or MHModule.UserManagement => BusinessObjectType.Person,
            MHModule.System => BusinessObjectType.System,
            _ => null,
        };

        return (int?)result;
    }
}
