/*
 * Vendor model whose equality depends only on Name, compared without regard to case, so Id plays
 * no part and models with equal names collapse in sets and Distinct.
 */
using Pelbefen.Web.DTO.Common;
using System;

namespace Pelbefen.Web.DTO.CMDB.AssetVendor
{
    public class AssetVendorModelDto : BaseDto, IEquatable<AssetVendorModelDto>
    {
        public Guid? Id { get; set; }
        public string Name { get; set; }
        /// <summary>
        /// A null other is never equal, while two models with null Names compare equal.
        /// </summary>
        public bool Equals(AssetVendorModelDto other)
        {
            if (other == null) return false;
            return string.Equals(Name, other.Name, StringComparison.OrdinalIgnoreCase);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as AssetVendorModelDto);
        }

        public override int GetHashCode()
        {
            // Name is lower-cased before hashing, so "X1" and "x1" get the same hash just as
            // Equals treats them as equal; a null Name hashes to 0.
            return Name?.ToLowerInvariant().GetHashCode() ?? 0;
        }
    }
}
