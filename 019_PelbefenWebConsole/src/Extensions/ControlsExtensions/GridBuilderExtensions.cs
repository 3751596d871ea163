/*
 * Sets up Kendo grids the same way in every view through GridBuilder extension methods.
 * DefaultSettings sets the name, sorting, paging, column tools and row filtering. One of the two
 * data-source methods then decides where paging and filtering run. DefaultExport adds Excel and
 * PDF export. Each method returns the same builder, so they chain in any order on one grid.
 */
using Kendo.Mvc.UI;
using Kendo.Mvc.UI.Fluent;

namespace Pelbefen.Web.Console.Extensions.ControlsExtensions
{
    public static class GridBuilderExtensions
    {
        /// <summary>
        /// The first page-size option in the pager and the page size of both data sources use this
        /// value, so the starting page size is always one of the pager choices.
        /// </summary>
        private const int DefaultPageSize = 20;

        public static GridBuilder<T> DefaultSettings<T>(
            this GridBuilder<T> builder,
            string name = "grid") where T : class
        {
            return builder
                .Name(name)
                .Sortable(s => s.SortMode(GridSortMode.SingleColumn))
                .Pageable(pager => pager
                    .PageSizes(new[] { DefaultPageSize, 50, 100 })
                    .Refresh(true)
                    .ButtonCount(5)
                    .Input(true))
                .ColumnMenu(c => c.Columns(true).Filterable(true).Sortable(true))
                .Reorderable(r => r.Columns(true))
                .Resizable(r => r.Columns(true))
                .HtmlAttributes(new { @class = "k-rounded-lg" })
                .Filterable(x => x.Mode(GridFilterMode.Row));
        }
        
        /// <summary>
        /// ServerOperation(false) makes paging, sorting and filtering run in the browser over rows
        /// already loaded. No Read endpoint is set here, so the data must come from elsewhere.
        /// </summary>
        public static GridBuilder<T> DefaultLocalDataSource<T>(
            this GridBuilder<T> builder) where T : class
        {
            return builder.DataSource(dataSource => dataSource
                .Ajax()
                .PageSize(DefaultPageSize)
                .ServerOperation(false)
            );
        }
        
        public static GridBuilder<T> DefaultRemoteDataSource<T>(
            this GridBuilder<T> builder,
            string action,
            string controller,
            object? routeValues = null) where T : class
        {
            // Reads from the given action and controller, and server operations keep the Kendo
            // default. routeValues is passed only when non-null; for example, new { id = 5 } adds
            // id to each read request.
            return builder.DataSource(dataSource =>
            {
                var ajax = dataSource.Ajax().PageSize(DefaultPageSize);
                if (routeValues == null)
                {
                    ajax.Read(action, controller);
                }

                else
                {
                    ajax.Read(action, controller, routeValues);
                }
            });
        }

        /// <summary>
        /// Exports cover all pages. name plus ".pdf" is the PDF file name. The PDF is A4 landscape
        /// at 0.4 scale, repeats column headers on each page, and uses the client template whose id
        /// is "page-template".
        /// </summary>
        public static GridBuilder<T> DefaultExport<T>(
            this GridBuilder<T> builder,
            string name = "Eksport") where T : class
        {
            return builder
                .Excel(exc => exc.AllPages(true).Filterable(true).FileName(name))
                .Pdf(pdf => pdf
                    .AllPages()
                    .AvoidLinks()
                    .PaperSize("A4")
                    .Margin("2cm", "1cm", "1cm", "1cm")
                    .Landscape()
                    .RepeatHeaders()
                    .Scale(0.4)
                    .TemplateId("page-template")
                    .FileName(name + ".pdf")
                )
                .Excel(excel => excel
                    .FileName("Eksport.xlsx")
                    .Filterable(true)
                );
        }


    }
}
