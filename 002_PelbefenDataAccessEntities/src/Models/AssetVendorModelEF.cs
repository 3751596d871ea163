/*
 * Vendor model entity. Its VendorId is not nullable, so every model must name one vendor.
 */
using System;

namespace Pelbefen.DataAccess.Entities.Models;

public class AssetVendorModelEF:HorizonEntityBase
{
    public string Name { get; set; }

    public Guid VendorId { get; set; }
    public AssetVendorEF Vendor { get; set; }
}
