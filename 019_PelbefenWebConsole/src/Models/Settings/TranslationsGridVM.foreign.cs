using Pelbefen.Web.Console.Controllers;
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Models.Settings.Translation;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid;
using Microsoft.Extensions.Localization;
using System.Collections.Generic;

namespace Pelbefen.Web.Console.Models.Settings;

public partial class TranslationsGridVM
{
    /// <summary>
    /// The base call selects the view definition first, so IsColumnHidden reflects the chosen view.
    /// </summary>
    public override void SelectViewDefinition(System.Guid? id)
    {
        base.SelectViewDefinition(id);
        // Attachments are requested only when the view shows that column; TryAdd leaves an
        // existing route value unchanged.
        if (!IsColumnHidden(nameof(Web.DTO.Translations.TranslationListDTO.FileAttachments)))
        {
            ((AjaxGridDataSource)DataSource).RouteData.TryAdd("includeFileAttachments", true);
        }
    }

}
