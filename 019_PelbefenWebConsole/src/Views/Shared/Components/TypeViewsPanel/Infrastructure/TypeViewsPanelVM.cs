/*
 * Panel model holding the options, the computed types-tab selection and the user's views, which
 * may be null.
 */
using System.Collections;

namespace Pelbefen.Web.Console.Views.Shared.Components.TypeViewsPanel.Infrastructure
{
    public record TypeViewsPanelVM(TypeViewsPanelViewComponentOptions Options, bool CiTypeSelected, IEnumerable Views);
}
