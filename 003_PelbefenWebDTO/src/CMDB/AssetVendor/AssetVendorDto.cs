/*
 * Vendor read model that holds its name and a list of models, whose equality ignores case in the
 * model name.
 */
using Pelbefen.Web.DTO.Common;
using System;
using System.Collections.Generic;

namespace Pelbefen.Web.DTO.CMDB.AssetVendor
{
    public class AssetVendorDto : BaseDto
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public List<AssetVendorModelDto> Models { get; set; }
    }
}
