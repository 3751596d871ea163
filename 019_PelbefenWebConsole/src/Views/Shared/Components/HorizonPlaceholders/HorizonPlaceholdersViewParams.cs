/*
 * Carries the arguments for the placeholders component: a business object type and an optional
 * notification template type, which is null when omitted. The parameterless constructor lets
 * callers set properties one by one.
 */
using Pelbefen.Shared.Common;

namespace Pelbefen.Web.Console.Views.Shared.Components.HorizonPlaceholders
{
    public class HorizonPlaceholdersViewParams
    {
        public HorizonPlaceholdersViewParams()
        {
            
        }
        public HorizonPlaceholdersViewParams(BusinessObjectType objectType, Pelbefen.Shared.NotificationTemplateType? templateType = null)
        {
            ObjectType = objectType;
            TemplateType = templateType;
        }
        public BusinessObjectType ObjectType { get; set; }
        public Pelbefen.Shared.NotificationTemplateType? TemplateType { get; set; }
    }
}
