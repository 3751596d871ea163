/*
 * Repository over the LicenseType set, adding a list of enabled types that also keeps one chosen
 * type even when it is disabled.
 */
using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.DataAccess.Entities.Models.Licenses;
using Pelbefen.Domain.Entities.Licenses;
using Pelbefen.Utilities.DataQueries;

namespace Pelbefen.DataAccess.Core.Repositories.Licenses
{
	public class LicenseTypeRepository : CRUDDAORepository<LicenseType, LicenseTypeEF>
	{
		public LicenseTypeRepository(EntityContext context, IMapper mapper)
			: base(context, mapper)
		{ }

		protected override DbSet<LicenseTypeEF> GetEntityRepository()
		{
			return _context.LicenseType;
		}

		public Task<DataAccessResult<LicenseType>> GetActiveWithSelected(Guid? selectedLicenseTypeId = null)
		{
			// With a selected id, a disabled type with that id is still returned, so a current
			// choice stays in the list; with null, only enabled types are returned.
			var b = _context.LicenseType.Where(x => !x.Disabled || (selectedLicenseTypeId.HasValue && x.Id == selectedLicenseTypeId.Value));
			var dataQuery = new DataQuery();

			// Runs the filtered query through GetAllAsync with a new default DataQuery.
			return GetAllAsync(b, dataQuery);
		}
	}

}
