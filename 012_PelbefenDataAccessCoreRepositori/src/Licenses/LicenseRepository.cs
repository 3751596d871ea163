/*
 * Repository over the License set, adding name checks that ignore case and a name lookup by id.
 */
using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.DataAccess.Entities.Models.Licenses;
using Pelbefen.Domain.Entities.Licenses;

namespace Pelbefen.DataAccess.Core.Repositories.Licenses
{
	public class LicenseRepository : CRUDDAORepository<License, LicenseEF>
	{
		public LicenseRepository(EntityContext context, IMapper mapper)
			: base(context, mapper)
		{ }

		protected override DbSet<LicenseEF> GetEntityRepository()
		{
			return _context.License;
		}

		/// <summary>
		/// Both sides are upper-cased, so "Pro" and "PRO" count as the same name.
		/// </summary>
		public Task<bool> ExistsByName(string name)
		{
			return _context.License
				.AnyAsync(x => x.Name.ToUpper() == name.ToUpper());
		}

		/// <summary>
		/// Leaves out the record with the given id, so an existing license can keep its own name.
		/// </summary>
		public Task<bool> ExistsByNameWithExcludingOne(string name, Guid id)
		{
			return _context.License
				.AnyAsync(x => x.Name.ToUpper() == name.ToUpper() && x.Id != id);
		}

		public async Task<string> GetLicenseName(Guid id)
		{
			// Gives null when no license has the id.
			return await _context.License.Where(x => x.Id == id).Select(x => x.Name).FirstOrDefaultAsync();
		}
	}
}
