/*
 * Builds the columns of a form definition grid, where the module and business object passed in
 * pick the details link, the name template and the allowed row actions. The constructor stores
 * both values and also sends them as request values on the AJAX data source, so the rows fetched
 * and the columns shown come from the same filter. GetColumns is an iterator, so it reads the
 * stored fields only when the grid enumerates the columns.
 */
using Microsoft.Extensions.Localization;
using Pelbefen.Utilities.Others;
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace Pelbefen.Web.Console.Models.Core.FormDefinition
{
    public class FormDefinitionGridVM : GridReportVM<FormDefinitionVM>
    {
        private readonly IStringLocalizer localizer;
        private readonly int? businessObject;
        private readonly int? module;
        public FormDefinitionGridVM(int? _module, int? _businessObject, string key, IStringLocalizer localizer) : base(key)
        {
            this.localizer = localizer;
            AutoFill = true;
            // The anonymous object becomes the module and businessObject values of the "All"
            // request to the FormDefinitions controller, and null values are passed as they are.
            DataSource = new AjaxGridDataSource("All", "FormDefinitions", new { module = _module, businessObject = _businessObject }, "");
            businessObject = _businessObject;
            module = _module;
        }

        public override IEnumerable<GridColumn> GetColumns()
        {
            // NAME COLUMN
            if (businessObject == 10)
            {
                // A businessObject of 10 or 2 swaps in its own details target and name template;
                // null or any other value falls to the generic FormDefinitions branch.
                yield return new GridDetailsColumn("Name", "CIRelationFormDefinitions", null)
                .MinWidth(500)
                .Template("CIRelationFormDefinitionNameWithIconTemplate");
            }
            else if (businessObject == 2)
            {
                yield return new GridDetailsColumn("Name", "DocumentFormDefinitions", null)
                .MinWidth(500)
                .Template("DocumentFormDefinitionNameWithIconTemplate");
            }
            else
            {
                yield return new GridDetailsColumn("Name", "FormDefinitions", null)
                .MinWidth(500)
                .Template("FormDefinitionNameWithIconTemplate");
            }

            // DEFAULT COLUMN
            yield return new GridDataColumn("Default")
                .Template("FormDefinitionDefaultIconTemplate");

            // Modules 2 and 3 get only the Read action plus Preview form, while null or any other
            // module gets every CRUD action plus Preview form.
            if (module == 2 || module == 3)
            {
                yield return new GridCrudColumn(GridCrudAction.Read)
                    .AddAction(new GridAction(localizer["Preview form"].Value, "previewForm", "far fa-file-magnifying-glass"));
            }
            else
            {
                yield return new GridCrudColumn(GridCrudAction.All)
                .AddAction(new GridAction(localizer["Preview form"].Value, "previewForm", "far fa-file-magnifying-glass"));
            }
        }
    }
}
