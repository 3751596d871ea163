/*
 * Modal content for returning a set of assets, rendered with the Assets/ReturnAssetsView partial.
 * It carries the asset ids plus an optional organizational structure, location structure,
 * warehouse and warehouse location. None of these fields has a validation attribute.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using Pelbefen.Web.Console.Models.Common;

namespace Pelbefen.Web.Console.Models.CMDB.Asset
{
    public class ReturnAssetsVM : ModalContentVM
    {
        public List<Guid> AssetIds { get; set; }
        [Display(Name = "Organizational structure")]
        public Guid? OrganizationalStructureId { get; set; }
        [Display(Name = "Location structure")]
        public Guid? LocationStructureId { get; set; }
        [Display(Name = "Warehouse")]
        public Guid? WarehouseId { get; set; }
        [Display(Name = "Location in warehouse")]
        public Guid? WarehouseLocationId { get; set; }


        public ReturnAssetsVM() : base("Assets/ReturnAssetsView") { }
    }
}
