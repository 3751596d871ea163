/*
 * Defines the translations grid, which loads its rows by AJAX from the All action of the
 * Translations controller, one row per translation key. Columns appear in the order they are
 * yielded. The context column and the French, Vietnamese and Dutch columns start hidden, and most
 * text cells use an inline text template.
 */
using Pelbefen.Web.Console.Controllers;
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Models.Settings.Translation;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid;
using Microsoft.Extensions.Localization;
using System.Collections.Generic;

namespace Pelbefen.Web.Console.Models.Settings;

public partial class TranslationsGridVM : GridReportVM<TranslationVM>
{
    public TranslationsGridVM(IStringLocalizer<TranslationVM> localizer) : base("GridTranslations")
    {
    }

    /// <summary>
    /// The data source is set by this initializer for every instance, so the constructor only
    /// passes the grid name to the base class.
    /// </summary>
    public override GridDataSource DataSource { get; set; } = new AjaxGridDataSource(nameof(TranslationsController.All), "Translations");

    public override IEnumerable<GridColumn> GetColumns()
    {
        // The Id column can be neither filtered nor sorted and starts 100 wide, while Key starts
        // 200 wide.
        yield return new GridDataColumn(nameof(TranslationVM.Id)).Template("inlineTextTemplate").Filterable(false).Sortable(false).DefaultColumnWidth(100);
        yield return new GridDataColumn(nameof(TranslationVM.Key)).Template("inlineTextTemplate").DefaultColumnWidth(200);
        yield return new GridDataColumn(nameof(TranslationVM.ContextDisplay)).Hide();
        yield return new GridDataColumn(nameof(TranslationVM.TranslationPl)).Template("inlineTextTemplate");
        yield return new GridDataColumn(nameof(TranslationVM.TranslationEn)).Template("inlineTextTemplate");
        yield return new GridDataColumn(nameof(TranslationVM.TranslationDe)).Template("inlineTextTemplate");
        yield return new GridDataColumn(nameof(TranslationVM.TranslationEs)).Template("inlineTextTemplate");
        yield return new GridDataColumn(nameof(TranslationVM.TranslationFr)).Template("inlineTextTemplate").Hide();
        yield return new GridDataColumn(nameof(TranslationVM.TranslationVi)).Template("inlineTextTemplate").Hide();
        yield return new GridDataColumn(nameof(TranslationVM.TranslationNl)).Template("inlineTextTemplate").Hide();
        yield return new GridDataColumn(nameof(TranslationVM.IsSystem)).Template("RequiredIconTemplate");

        // Rows offer only update and delete, because Create is not among the flags combined with
        // the bitwise or.
        yield return new GridCrudColumn(GridCrudAction.Update | GridCrudAction.Delete);

    }
}
