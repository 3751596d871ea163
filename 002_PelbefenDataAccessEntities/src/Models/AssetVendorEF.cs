/*
 * Vendor entity holding a name and the list of models that belong to it.
 */
using System.Collections.Generic;

namespace Pelbefen.DataAccess.Entities.Models;

public class AssetVendorEF : HorizonEntityBase
{
    public string Name { get; set; }
    public List<AssetVendorModelEF> Models { get; set; }
}
