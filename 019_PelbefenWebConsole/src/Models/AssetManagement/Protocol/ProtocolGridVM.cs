/*
 * Defines the protocol list grid, sorted by creation date with the newest rows first. It shows
 * name, file, dates, position and who confirmed each protocol. A delete column is added only when
 * the caller asks for it.
 */
using Kendo.Mvc;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid;
using System.Collections.Generic;

namespace Pelbefen.Web.Console.Models.AssetManagement.Protocol
{
    public class ProtocolGridVM : Common.GridReportVM<ProtocolVM>
    {
        /// <summary>
        /// Protected so that subclasses choose the delete column through the constructor; it
        /// defaults to false.
        /// </summary>
        protected bool RemoveItemButtonVisible { get; set; } = false;

        /// <summary>
        /// The default grid has AutoFill on and no delete column.
        /// </summary>
        public ProtocolGridVM() : base("GridProtocols")
        {
            this.AutoFill = true;
            this.ConfigureDefaultSort(nameof(ProtocolVM.CreatedDate), ListSortDirection.Descending);
        }

        /// <summary>
        /// This overload takes a caller-chosen grid key and does not set AutoFill.
        /// </summary>
        public ProtocolGridVM(string key, bool removeItemButtonVisible) : base(key)
        {
            this.RemoveItemButtonVisible = removeItemButtonVisible;
            this.ConfigureDefaultSort(nameof(ProtocolVM.CreatedDate), ListSortDirection.Descending);
        }

        public override IEnumerable<GridColumn> GetColumns()
        {
            yield return new GridDataColumn(nameof(ProtocolVM.Name));
            yield return new GridDataColumn(nameof(ProtocolVM.FileName)).Template("protocolFileTemplate");
            yield return new GridDataColumn(nameof(ProtocolVM.CreatedDate)).Format(GridDataColumnFormat.ShortDateTime);
            yield return new GridDataColumn(nameof(ProtocolVM.OrderIndex));
            // The confirmer's name and the confirmation date columns cannot be filtered.
            yield return new GridDataColumn(nameof(ProtocolVM.ConfirmationByFullName)).Filterable(false);
            yield return new GridDataColumn(nameof(ProtocolVM.ConfirmationDate)).Format(GridDataColumnFormat.ShortDateTime).Filterable(false);
            // The delete column is the last one, so subclasses that add columns after
            // base.GetColumns() put them after it.
            if (this.RemoveItemButtonVisible)
            {
                yield return new GridCrudColumn(GridCrudAction.Delete);
            }
        }
    }
}
