/*
 * Describes the CRU contract grid: its Ajax data source, one toolbar button, and the columns a
 * given user sees. The constructor builds two localized lookup lists that turn numeric Status and
 * OxStatus values into labels, and keeps the user and localizer for later use. GetColumns is an
 * iterator, so its permission checks run each time a caller enumerates it. The action column comes
 * first, then the data columns in display order, over rows of CRUContractInlineVM.
 */
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.Extensions.Localization;
using Pelbefen.Shared;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid.Infrastructure.GridCommands;
using System.Security.Claims;

namespace Pelbefen.Web.Console.Models.Core.Document
{
    public class CRUContractGridVM : GridReportVM<CRUContractInlineVM>, IPelbefenGridCommands
    {
        private readonly ClaimsPrincipal user;
        private readonly IStringLocalizer localizer;

        private SelectList _cruStatuses;
        private SelectList _cruOxStatuses;

        public CRUContractGridVM(ClaimsPrincipal user, IStringLocalizer localizer) : base(HorizonGridKey.GridCRUContract)
        {
            // The grid fetches its rows through Ajax, using the "AllForGrid" and "CRUContracts"
            // names.
            DataSource = new AjaxGridDataSource("AllForGrid", "CRUContracts", null, "");

            // Each item's value is the enum's integer as a string and its text is the localized
            // enum name, so a row whose Status is Active shows localizer["Active"] rather than the
            // number.
            _cruStatuses = new SelectList(new List<SelectListItem>
            {
                new SelectListItem(localizer[CRUContractStatus.Active.ToString()].Value, ((int)CRUContractStatus.Active).ToString()),
                new SelectListItem(localizer[CRUContractStatus.Inactive.ToString()].Value, ((int)CRUContractStatus.Inactive).ToString())
            }, "Value", "Text");

            // This list covers six process states, and a row's OxStatus value is looked up here in
            // the same way.
            _cruOxStatuses = new SelectList(new List<SelectListItem>
            {
                new SelectListItem(localizer[CRUContractPelbefenStatus.Draft.ToString()].Value, ((int)CRUContractPelbefenStatus.Draft).ToString()),
                new SelectListItem(localizer[CRUContractPelbefenStatus.SubmittedForPublication.ToString()].Value, ((int)CRUContractPelbefenStatus.SubmittedForPublication).ToString()),
                new SelectListItem(localizer[CRUContractPelbefenStatus.Published.ToString()].Value, ((int)CRUContractPelbefenStatus.Published).ToString()),
                new SelectListItem(localizer[CRUContractPelbefenStatus.PublishedAndChanged.ToString()].Value, ((int)CRUContractPelbefenStatus.PublishedAndChanged).ToString()),
                new SelectListItem(localizer[CRUContractPelbefenStatus.WithdrawnFromPublication.ToString()].Value, ((int)CRUContractPelbefenStatus.WithdrawnFromPublication).ToString()),
                new SelectListItem(localizer[CRUContractPelbefenStatus.TransferredForUpdate.ToString()].Value, ((int)CRUContractPelbefenStatus.TransferredForUpdate).ToString())
            }, "Value", "Text");

            // The user and localizer are saved after the lists are built, because the constructor
            // uses the localizer parameter directly; Buttons and GetColumns read these fields
            // later.
            this.user = user;
            this.localizer = localizer;
        }

        /// <summary>
        /// A new list is built on every read, and its label is localized at that moment. The button
        /// carries FullAccessToCRUContracts as its permission code, along with the client handler
        /// name "setPublishStatus".
        /// </summary>
        public List<GridActionButton> Buttons => new()
        {
            new GridActionButton("SetCruPublishStatusBtn", Kendo.Mvc.UI.ThemeColor.Secondary, localizer["Set publish status"].Value, "setPublishStatus", "fa-upload", PermissionCode.FullAccessToCRUContracts)
        };

        /// <summary>
        /// Because this method uses yield return, nothing runs until the result is enumerated, and
        /// each enumeration checks the user's permissions again.
        /// </summary>
        public override IEnumerable<GridColumn> GetColumns()
        {
            GridActionColumn actionCol = new GridActionColumn();

            // An action is added only when the user holds the matching permission, so a user with
            // none of them gets an empty action column.
            if (user.HasPermission(PermissionCode.PossibilityToPreviewCRUContract))
                actionCol.AddAction(new GridReadAction());

            // The edit action is offered only to users with full access to CRU contracts.
            if (user.HasPermission(PermissionCode.FullAccessToCRUContracts) || user.HasPermission(PermissionCode.FullAccessToCRUContracts) || user.HasPermission(PermissionCode.FullAccessToCRUContracts) || user.HasPermission(PermissionCode.FullAccessToCRUContracts) || user.HasPermission(PermissionCode.FullAccessToCRUContracts) || user.HasPermission(PermissionCode.FullAccessToCRUContracts))
                actionCol.AddAction(new GridUpdateAction());

            if (user.HasPermission(PermissionCode.PossibilityToRemoveCRUContract))
                actionCol.AddAction(new GridDeleteAction());

            yield return actionCol;
            yield return new GridDataColumn("Number");
            // Hidden columns stay defined, so they can still be shown from the grid's column menu.
            yield return new GridDataColumn("OxOrdinalNumber").Hide();
            yield return new GridDataColumn("CRUSystemNumber").Hide();
            yield return new GridDataColumn("DateOfConclusion").Format(GridDataColumnFormat.ShortDate);

            yield return new GridDataColumn("Subject");
            yield return new GridDataColumn("SubjectValue").Template("cruSubjectValueTemplate");

            // Foreign columns use the lookup lists to show labels instead of raw enum numbers.
            yield return new GridForeignColumn("Status", _cruStatuses).Template("cruContractStatusTemplate");
            yield return new GridForeignColumn("OxStatus", _cruOxStatuses).Template("cruContractOxStatusTemplate");
            yield return new GridDataColumn("OxStatusChangeDate").Format(GridDataColumnFormat.ShortDateTime);

            yield return new GridDataColumn("CreatedByFullName");
            yield return new GridDataColumn("CreatedDate").Format(GridDataColumnFormat.ShortDateTime);

            yield return new GridDataColumn("UpdatedByFullName");
            yield return new GridDataColumn("UpdatedDate").Format(GridDataColumnFormat.ShortDateTime);
        }
    }
}
