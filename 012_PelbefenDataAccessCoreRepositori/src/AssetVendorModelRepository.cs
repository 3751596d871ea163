/*
 * Queries asset vendor models through the shared CRUD base. Vendor names are matched without
 * regard to case by upper-casing both sides.
 */
using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.AssetManagement.Assets;
using Pelbefen.Utilities.DataQueries;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public class AssetVendorModelRepository : CRUDDAORepository<AssetVendorModel, AssetVendorModelEF>
    {
        public AssetVendorModelRepository(EntityContext context, IMapper mapper) : base(context, mapper)
        {
        }

        protected override DbSet<AssetVendorModelEF> GetEntityRepository()
        {
            return _context.AssetVendorModel;
        }

        public Task<DataAccessResult<AssetVendorModel>> GetAllForVendor(string vendorName)
        {
            return this.GetAllAsync(_context.AssetVendorModel.Where(x => x.Vendor.Name.ToUpper() == vendorName.ToUpper()), new DataQuery());
        }

        public Task<bool> Exists(Guid parentId, string vendorName)
        {
            // True only when a model belongs to vendor parentId and that vendor's name matches
            // vendorName ignoring case. The model's own name is not compared.
            return _context.AssetVendorModel.AnyAsync(x => x.Vendor.Name.ToUpper() == vendorName.ToUpper() && x.VendorId == parentId);
        }
    }
}
