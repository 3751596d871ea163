/*
 * Sets up a grid of CI types with its columns, its row actions and one toolbar button. Rows are
 * loaded by ajax from the All action of the AssetCITypes controller. The awaiableFor field is read
 * each time DataSource is evaluated, so setting it before the grid renders changes the route value
 * sent with the request. Localized labels come from the controller's string localizer passed to
 * the constructor.
 */
using Pelbefen.Shared;
using Microsoft.Extensions.Localization;
using Pelbefen.Web.Console.Controllers;
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid.Infrastructure.GridCommands;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Pelbefen.Web.Console.Models.CMDB.AssetCIType
{
    public class AssetCITypeGridVM : GridReportVM<AssetCITypeVM>, IPelbefenGridCommands
    {
        private readonly IStringLocalizer<AssetCITypesController> localizer;

        /// <summary>
        /// This is a public field, not a property. It is sent as the awaiableFor route value and
        /// keeps the enum's default value when never set.
        /// </summary>
        public Pelbefen.Shared.AssetCIType awaiableFor;

        public AssetCITypeGridVM(IStringLocalizer<AssetCITypesController> localizer) : base("TreeListCITypes")
        {
            this.localizer = localizer;
        }

        /// <summary>
        /// A new data source is built on each read, so it always carries the current awaiableFor
        /// value. readData is passed as an empty string.
        /// </summary>
        public override GridDataSource DataSource => new AjaxGridDataSource("All", "AssetCITypes", routeData: new { awaiableFor = this.awaiableFor }, readData: "");

        public List<GridActionButton> Buttons
        => new()
        {
             new GridActionButton("addAttributesButton", Kendo.Mvc.UI.ThemeColor.Primary, localizer["Add attribute"], "addAttributeClickHandler", "fa-plus")
        };

        /// <summary>
        /// Columns are yielded in display order: the name with an icon template linking to the
        /// details, the relations, a hidden description, and a CRUD column with two extra actions.
        /// </summary>
        public override IEnumerable<GridColumn> GetColumns()
        {

            yield return new GridDetailsColumn("NameTranslated", "AssetCITypes").Template("IconWithNameTemplate");
            yield return new GridDataColumn("Relations");
            yield return new GridDataColumn("DescriptionTranslated").Hide();

            // GridCrudAction.All supplies the standard actions. The two added actions name client
            // handlers (addNew, previewForm) that the page script must define.
            yield return new GridCrudColumn(GridCrudAction.All)
                .AddAction(new GridAction(localizer["Add subtype"], "addNew", "far fa-plus"))
                .AddAction(new GridAction(localizer["Preview form"], "previewForm", "far fa-file-magnifying-glass"));
        }
    }
}
