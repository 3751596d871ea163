/*
 * Configures the service-category grid, loaded from the GetAll action of the ServiceCategories
 * controller. The columns show the translated name through an icon template, the translated
 * description and the order index. A final column holds update and delete, plus an "Add new
 * subcategory" action whose action name is addNewCategory.
 */
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.HelpDesk.ServiceCategory
{
    public class ServiceCategoryDetailsVM : GridReportVM<ServiceCategoryVM>
    {
        public ServiceCategoryDetailsVM(string key, bool autoFill = false) : base(key)
        {
            DataSource = new AjaxGridDataSource("GetAll", "ServiceCategories");
        }

        public override IEnumerable<GridColumn> GetColumns()
        {
            yield return new GridDataColumn(nameof(ServiceCategoryVM.NameTranslated)).Template("serviceCategoriesNameWithIconTemplate");
            yield return new GridDataColumn(nameof(ServiceCategoryVM.DescriptionTranslated));
            // A minimum width of 20 keeps the order index column narrow.
            yield return new GridDataColumn(nameof(ServiceCategoryVM.OrderIndex)).MinWidth(20);
            yield return new GridCrudColumn(GridCrudAction.Update | GridCrudAction.Delete)
               .AddAction(new GridAction(name: "Add new subcategory", actionName: "addNewCategory", icon: "far fa-plus"));
        }
    }

}
