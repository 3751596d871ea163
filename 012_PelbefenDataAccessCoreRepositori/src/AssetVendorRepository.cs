/*
 * Manages asset vendors through the shared CRUD base and fills the vendor and model tables from
 * free-text names. AddOrUpdate first finds or creates the vendor, then uses its id to find or
 * create the model under it. Name lookups ignore case by upper-casing both sides.
 */
using AutoMapper;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Microsoft.EntityFrameworkCore;
using Pelbefen.Domain.Entities.AssetManagement.Assets;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.DataAccess.Core.Helpers;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public class AssetVendorRepository : CRUDDAORepository<AssetVendor, AssetVendorEF>
    {
        public AssetVendorRepository(EntityContext context, IMapper mapper) : base(context, mapper)
        {
        }

        protected override DbSet<AssetVendorEF> GetEntityRepository()
        {
            return _context.AssetVendor;
        }

        public async Task AddOrUpdate(string vendor, string model)
        {
            // With no vendor name nothing is stored, even if a model is given.
            if (string.IsNullOrEmpty(vendor))
            {
                return;
            }
            var vendorId = _context.AssetVendor.Where(x => x.Name.ToUpper() == vendor.ToUpper()).Select(x => x.Id).FirstOrDefault();

            // No match leaves Guid.Empty, so a new vendor is created and saved at once under the
            // context's DralaDexId.
            if (vendorId == default)
            {
                vendorId = Guid.NewGuid();
                await _context.AssetVendor.AddAsync(new AssetVendorEF { Id = vendorId, Name = vendor, DralaDexId = _context.DralaDexId});
                await _context.SaveChangesAsync();
            }

            // An empty model stops here, after the vendor has been ensured.
            if (string.IsNullOrEmpty(model))
            {
                return;
            }

            if (!await _context.AssetVendorModel.AnyAsync(x => x.VendorId == vendorId && x.Name.ToUpper() == model.ToUpper()))
            {
                await _context.AssetVendorModel.AddAsync(new AssetVendorModelEF { Id = Guid.NewGuid(), Name = model, VendorId = vendorId, DralaDexId = _context.DralaDexId});
                await _context.SaveChangesAsync();
            }
           

        }

        public async Task<DataAccessResult<AssetVendor>> GetAllForVendor(string vendorName)
        {
            return await this.GetAllAsync(_context.AssetVendor.Where(x => x.Name.ToUpper() == vendorName.ToUpper()), new DataQuery());
        }


        public Task<bool> Exists(string name)
        {
            return _context.AssetVendor.AnyAsync(x => x.Name.ToUpper() == name.ToUpper());
        }

        public Task<bool> Exists(string name, Guid vendorId)
        {
            // Excludes the row with vendorId, so a vendor's own name never counts as taken by
            // itself.
            return _context.AssetVendor.Where(x => x.Id != vendorId).AnyAsync(x => x.Name.ToUpper() == name.ToUpper());
        }
    }
}
