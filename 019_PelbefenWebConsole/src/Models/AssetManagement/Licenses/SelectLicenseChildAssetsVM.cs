/*
 * Reuses the asset selection model with its own view, adding the ids of the license inventories
 * the selection is made for.
 */
using Pelbefen.Web.Console.Models.CMDB.Asset;
using System;
using System.Collections.Generic;

namespace Pelbefen.Web.Console.Models.AssetManagement.Licenses
{
    public class SelectLicenseChildAssetsVM : SelectAssetsVM
    {
        public List<Guid> LicenseInventoryIds { get; set; }
        public SelectLicenseChildAssetsVM() : base("LicenseInventories/SelectLicenseChildAssetsView")
        { }
    }
}
