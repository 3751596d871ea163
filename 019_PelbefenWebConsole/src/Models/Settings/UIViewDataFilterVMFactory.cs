/*
 * Maps a view code to the data filter models that view supports, and fills in the ones a view
 * definition is missing. Both public methods go through one iterator. Each recognised code yields
 * exactly one filter, and an unknown code yields none. CreateMissingFilters compares runtime
 * types, so a definition that already holds a filter of a given type gets no second one.
 */
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using Pelbefen.Web.Console.Models.CMDB.UIViewDataFilters;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.Settings
{
    public class UIViewDataFilterVMFactory
    {
        /// <summary>
        /// Requires definition.DataFilters to be non-null. Example: for an issue grid code with an
        /// issue filter already present, the result is empty. With no filters present, it holds one
        /// new UIIssueViewDataFilterVM.
        /// </summary>
        public static List<UIViewDataFilterVM> CreateMissingFilters(UIViewDefinitionVM definition)
        {
            return CreateFiltersForViewCodeImpl(definition.ViewCode)
                .Where(v =>
                    !definition.DataFilters.Any(df => df.GetType() == v.GetType()))
                .ToList();
        }

        /// <summary>
        /// Creates a definition of the filters for the specified view code.
        /// </summary>
        public static List<UIViewDataFilterVM> CreateFiltersForViewCode(string viewCode)
        {
            return CreateFiltersForViewCodeImpl(viewCode).ToList();
        }

        /// <summary>
        /// Issue grids and the issue kanban share one filter type, and the two asset grids share
        /// another.
        /// </summary>
        private static IEnumerable<UIViewDataFilterVM> CreateFiltersForViewCodeImpl(string viewCode)
        {
            if (viewCode == HorizonGridKey.GridDocuments)
            {
                yield return new UIDocumentTypeViewDataFilterVM();
            }
            else if (viewCode == HorizonGridKey.GridIssues || viewCode == HorizonGridKey.GridAssetIssues || viewCode == HorizonGridKey.GridCIIssues
                || viewCode == HorizonGridKey.KanbanIssues)
            {
                yield return new UIIssueViewDataFilterVM();
            }
            else if (viewCode == HorizonGridKey.GridConfigurationItems)
            {
                yield return new UICIViewDataFilterVM();
            }
            else if (viewCode == HorizonGridKey.GridAssets
                || viewCode == HorizonGridKey.GridTreeAssets)
            {
                yield return new UIAssetViewDataFilterVM();
            }
            else if (viewCode is "AuditLogon")
            {
                yield return new UIAuditLogonViewDataFilterVM();
            }
            else if (viewCode == HorizonGridKey.GridIssueWorkLogs)
            {
                yield return new UIIssueWorklogViewDataFilterVM();
            }
            else if (viewCode == HorizonGridKey.GridCRUContract)
            {
                yield return new UICRUContractViewDataFilterVM();
            }
        }

    }

}
