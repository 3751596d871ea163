/*
 * View models for the item styles settings. StylesConfigurationVM carries the style list and a
 * grid to show it, and ItemStyleGridVM presents a given list from memory with a name column and
 * full CRUD actions. ItemStyleVM is one style, edited in the ItemStyle/ItemStyleView modal, and
 * each new instance gets a fresh random Guid in its constructor, so two newly created styles never
 * share an Id.
 */
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid;
using Microsoft.AspNetCore.Mvc.ModelBinding;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;

namespace Pelbefen.Web.Console.Models.Settings
{
    public class StylesConfigurationVM
    {
        [Display(Name = "Item styles")]
        public List<ItemStyleVM> ItemStyles { get; set; }
        public IGridReport Grid { get; set; }
    }

    public class ItemStyleGridVM : GridReportVM<ItemStyleVM>
    {
        public ItemStyleGridVM(List<ItemStyleVM> styles) : base("StyleItemsGrid")
        {
            // LocalGridDataSource wraps the list passed in, so the grid shows exactly these styles
            // instead of loading rows through a request as the translations grid does; an empty
            // list gives an empty grid.
            DataSource = new LocalGridDataSource(styles);
        }

        public override IEnumerable<GridColumn> GetColumns()
        {
            yield return new GridDataColumn(nameof(ItemStyleVM.StyleName));
            yield return new GridCrudColumn(GridCrudAction.All);
        }
    }

    public class ItemStyleVM : ModalContentVM, Utilities.Others.IIdentifiable<Guid>
    {
        public ItemStyleVM() : base("ItemStyle/ItemStyleView")
        {
            Id = Guid.NewGuid();
        }

        public Guid Id { get; set; }

        [Display(Name = "Name"), Required]
        public string StyleName { get; set; }

        [Display(Name = "ForegroundColor")]
        public string ForegroundColor { get; set; }

        [Display(Name = "BackgroundColor")]
        public string BackgroundColor { get; set; }

        [Display(Name = "BorderColor")]
        public string BorderColor { get; set; }

        [Display(Name = "BorderWidth")]
        public double BorderWidth { get; set; }

        [Display(Name = "Bold")]
        public bool IsBold { get; set; }

        [Display(Name = "Italic")]
        public bool IsItalic { get; set; }

        [Display(Name = "Underline")]
        public bool IsUnderline { get; set; }

        [Display(Name = "Blink")]
        public bool Blink { get; set; }
    }
}
