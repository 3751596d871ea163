/*
 * Holds one pairing of a license inventory and an asset, with both ids, both display names and an
 * Exists flag, and has no logic.
 */
using System;

namespace Pelbefen.Web.Console.Models.AssetManagement.Licenses
{
    public class LicenseInventoryAssetRelationPairVM
    {
        public Guid LicenseInventoryId { get; set; }
        public string LicenseInventoryName { get; set; }
        public Guid AssetId { get; set; }
        public string AssetName { get; set; }
        public bool Exists { get; set; }
    }
}
