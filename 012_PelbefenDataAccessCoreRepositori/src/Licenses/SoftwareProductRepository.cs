/*
 * Repository over the SoftwareProduct set, adding existence checks by name (ignoring case) and by
 * UniqueId.
 */
using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.DataAccess.Entities.Models.Licenses;
using Pelbefen.Domain.Entities.Licenses;


namespace Pelbefen.DataAccess.Core.Repositories.Licenses
{
	public class SoftwareProductRepository : CRUDDAORepository<SoftwareProduct, SoftwareProductEF>
	{
		public SoftwareProductRepository(EntityContext context, IMapper mapper)
			: base(context, mapper)
		{ }

		protected override DbSet<SoftwareProductEF> GetEntityRepository()
		{
			return _context.SoftwareProduct;
		}

		/// <summary>
		/// Upper-cases both sides, so names that differ only in letter case count as duplicates.
		/// </summary>
		public Task<bool> ExistsByName(string name)
		{
			return _context.SoftwareProduct
				.AnyAsync(x => x.Name.ToUpper() == name.ToUpper());
		}

		/// <summary>
		/// Matches the UniqueId column, not the Id key.
		/// </summary>
		public Task<bool> ExistsByUniqueId(Guid id)
		{
			return _context.SoftwareProduct
				.AnyAsync(x => x.UniqueId == id);
		}

		/// <summary>
		/// Skips the product with the given id, so renaming a product is not blocked by its own
		/// current name.
		/// </summary>
		public Task<bool> ExistsByNameWithExcludingOne(string name, Guid id)
		{
			return _context.SoftwareProduct
				.AnyAsync(x => x.Name.ToUpper() == name.ToUpper() && x.Id != id);
		}
	}
}
