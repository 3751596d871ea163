/*
 * Base modal for picking assets, with the partial view name supplied by subclasses through the
 * constructor.
 */
using Pelbefen.Web.Console.Models.Common;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.CMDB.Asset
{
    public class SelectAssetsVM : ModalContentVM
    {
        public bool? AgentableAssets { get; set; }

        /// <summary>
        /// Required rejects a null list, but an empty list still passes it.
        /// </summary>
        [Display(Name = "Assets")]
        [Required(ErrorMessage = "No asset any selected!")]
        public List<Guid> AssetIds { get; set; }

        public SelectAssetsVM(string contentPartialViewName): base(contentPartialViewName) { }
    }
}
