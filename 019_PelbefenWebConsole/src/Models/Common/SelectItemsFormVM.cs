/*
 * Model for the SelectItemsView modal: a grid to pick from, an optional view definition id and the
 * chosen ids, which start as an empty list.
 */
using Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid;
using System;
using System.Collections.Generic;

namespace Pelbefen.Web.Console.Models.Common
{
    public class SelectItemsFormVM : ModalContentVM
    {
        public IGridReport Grid { get; set; }
        public Guid? ViewDefinitionId { get; set; }
        public List<Guid> SelectedItems { get; set; } = new List<Guid>();

        public SelectItemsFormVM() : base("SelectItemsView") { }

        public SelectItemsFormVM(IGridReport grid) : base("SelectItemsView")
        {
            Grid = grid;
        }
    }
}
