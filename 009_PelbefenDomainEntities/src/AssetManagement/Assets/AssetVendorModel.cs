/*
 * One model name under a vendor, linked by a required VendorId. The constructor gives each
 * instance a new Guid Id.
 */
using Pelbefen.Domain.Entities.Common;
using System;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Domain.Entities.AssetManagement.Assets
{
    public class AssetVendorModel : BaseModel
    {
        public AssetVendorModel()
        {
            this.Id = Guid.NewGuid();
        }
        public string Name { get; set; }

        public Guid VendorId { get; set; }
    }
}
