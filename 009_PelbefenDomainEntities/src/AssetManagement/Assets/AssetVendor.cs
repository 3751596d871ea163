/*
 * A vendor name with its list of models. The constructor assigns a new Guid Id, while Models stays
 * null until it is assigned.
 */
using Pelbefen.Domain.Entities.Common;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Domain.Entities.AssetManagement.Assets
{
    public class AssetVendor : BaseModel
    {
        public AssetVendor()
        {
            this.Id = Guid.NewGuid();
        }

        public string Name { get; set; }

        public List<AssetVendorModel> Models { get; set; }
    }
}
