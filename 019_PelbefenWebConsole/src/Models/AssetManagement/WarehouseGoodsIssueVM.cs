/*
 * Modal model for issuing warehouse goods to a recipient, holding the chosen asset ids and
 * inventoried items. It is rendered by the Assets/WarehouseGoodsIssueView view.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.AssetManagement
{
    public class WarehouseGoodsIssueVM : ModalContentVM
    {
        public WarehouseGoodsIssueVM() : base("Assets/WarehouseGoodsIssueView")
        {
        }

        /// <summary>
        /// Nullable so Required rejects a missing recipient instead of accepting an empty Guid.
        /// </summary>
        [Display(Name = "Recipient")]
        [Required(ErrorMessage = "Recipient is required!")]
        public Guid? PersonId { get; set; }

        public Guid? IssueId { get; set; }

        [Display(Name = "Assets")]
        public List<Guid> AssetIds { get; set; }

        [Display(Name = "Exploitation")]
        public List<WarehouseGoodsInventoriedToSelectVM> Inventoried { get; set; }
    }
}
