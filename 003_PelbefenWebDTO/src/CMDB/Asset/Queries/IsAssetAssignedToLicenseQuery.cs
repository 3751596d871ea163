/*
 * MediatR request for an asset and license inventory pair, answered with a bool.
 */
using System;
using MediatR;

namespace Pelbefen.Web.DTO.CMDB.Asset.Queries
{
    public class IsAssetAssignedToLicenseQuery : IRequest<bool>
    {
        public Guid AssetId { get; set; }
        public Guid LicenseInventoryId { get; set; }
    }
}
