/*
 * Selectable warehouse goods entry with an id, a name and a quantity, each with a display label.
 */
using System.ComponentModel.DataAnnotations;
using AutoMapper;

namespace Pelbefen.Web.Console.Models.AssetManagement
{
    public class WarehouseGoodsInventoriedToSelectVM
    {
        public Guid Id { get; set; }
        [Display(Name = "Name")]
        public string Name { get; set; }
        [Display(Name = "Quantity")]
        public int Quantity { get; set; }
    }
}
