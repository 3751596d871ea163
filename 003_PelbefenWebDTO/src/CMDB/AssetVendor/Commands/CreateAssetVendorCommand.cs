/*
 * Vendor create input with a caller-supplied Id, a name and a model list, where each model is
 * compared by name alone.
 */
using Pelbefen.Web.DTO.Common.Commands;
using System;
using System.Collections.Generic;

namespace Pelbefen.Web.DTO.CMDB.AssetVendor.Commands
{
    public class CreateAssetVendorCommand: CreateCommand
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public List<AssetVendorModelDto> Models { get; set; }
    }
}
