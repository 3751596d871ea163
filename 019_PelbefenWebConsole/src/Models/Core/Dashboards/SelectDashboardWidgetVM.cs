/*
 * Modal content that selects a widget definition, optionally narrowed by module, system type code
 * and target dashboard.
 */
using Pelbefen.Shared.Common;

namespace Pelbefen.Web.Console.Models.Core.Dashboards
{
    public class SelectDashboardWidgetVM : ModalContentVM
    {
        public Guid DefinitionId { get; set; }
        public MHModule? Module { get; set; }
        public Guid? SystemTypeCode { get; set; }
        public Guid? DashboardId { get; set; }

        public SelectDashboardWidgetVM() : base("Dashboards/EditableWidgetView")
        {
        }
    }
}
