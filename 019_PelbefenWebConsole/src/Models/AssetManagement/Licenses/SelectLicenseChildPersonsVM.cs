/*
 * Reuses the person list selection model with the LicenseInventories/SelectLicenseChildPersonsView
 * view, adding the ids of the license inventories the selection is made for.
 */
using Pelbefen.Web.Console.Models.Core.Person;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid;
using System;
using System.Collections.Generic;

namespace Pelbefen.Web.Console.Models.AssetManagement.Licenses
{
    public class SelectLicenseChildPersonsVM : SelectPersonListVM
    {
        public List<Guid> LicenseInventoryIds { get; set; }
        public SelectLicenseChildPersonsVM() : base("LicenseInventories/SelectLicenseChildPersonsView")
        { }
    }
}
