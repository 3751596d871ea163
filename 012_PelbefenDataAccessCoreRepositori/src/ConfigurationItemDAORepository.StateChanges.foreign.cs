namespace Pelbefen.DataAccess.Core.Repositories
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Threading.Tasks;

	using AutoMapper;
	using Microsoft.EntityFrameworkCore;

	using Pelbefen.DataAccess.Entities.Models;
	using Pelbefen.DataAccess.Entities.Models.Dictionaries;
	using Pelbefen.DataAccess.Core.Repositories.Common;
	using Pelbefen.Domain.Entities.CMDB.ConfigurationItems;
	using Pelbefen.Web.DTO.CMDB.ConfigurationItem.Commands;
	public partial class ConfigurationItemDAORepository
		: CRUDDAORepository<ConfigurationItem, ConfigurationItemEF>
	{


		/// <summary>
		/// Soft delete. SingleAsync throws if the id matches no row or more than one.
		/// </summary>
		public async Task<int> RemoveAsync(Guid configurationItemId, Guid? personId)
		{
			var configurationItem = await EFContext
				.SingleAsync(cui => cui.Id == configurationItemId);

			configurationItem.IsDeleted = true;
			configurationItem.ModifiedById = personId;
			configurationItem.ModificationDate = DateTime.UtcNow;

			EFContext.Update(configurationItem);
			return await _context.SaveChangesAsync();
		}

		/// <summary>
		/// No match gives an empty list, and SaveChangesAsync then returns 0. UtcNow is read once
		/// per item, so timestamps within one batch may differ slightly.
		/// </summary>
		public async Task<int> RemoveWithLicenseInventoryAsync(Guid licenseInventoryId, Guid? personId)
		{
			var configurationItems = await EFContext
				.Where(cui => cui.LicenseInventoryId == licenseInventoryId)
				.ToListAsync();

			configurationItems.ForEach(x =>
			{
				x.IsDeleted = true;
				x.ModifiedById = personId;
				x.ModificationDate = DateTime.UtcNow;
			});

			EFContext.UpdateRange(configurationItems);
			return await _context.SaveChangesAsync();
		}

		/// <summary>
		/// UtcNow is read twice, so LiquidatedDate and ModificationDate can differ by a few ticks.
		/// </summary>
		public async Task<int> MarkAsLiquidated(Guid configurationItemId, Guid personId)
		{
			var configurationItem = await EFContext
				.SingleAsync(ci => ci.Id == configurationItemId);

			configurationItem.LiquidatedById = personId;
			configurationItem.LiquidatedDate = DateTime.UtcNow;

			configurationItem.ModifiedById = personId;
			configurationItem.ModificationDate = DateTime.UtcNow;

			EFContext.Update(configurationItem);
			return await _context.SaveChangesAsync();
		}

		public async Task<int> MarkAsArchived(Guid configurationItemId, Guid personId)
		{
			var configurationItem = await EFContext
				.SingleAsync(ci => ci.Id == configurationItemId);

			configurationItem.ArchivingById = personId;
			configurationItem.ArchivingDate = DateTime.UtcNow;

			configurationItem.ModifiedById = personId;
			configurationItem.ModificationDate = DateTime.UtcNow;

			EFContext.Update(configurationItem);
			return await _context.SaveChangesAsync();
		}

		/// <summary>
		/// Only copies DefaultDisplayValue back into DisplayValue. IsDeleted and the archive and
		/// liquidation marks are left unchanged.
		/// </summary>
		public async Task<int> Restore(Guid configurationItemId)
		{
			return await GetEntityRepository()
				.Where(x => x.Id == configurationItemId)
				.ExecuteUpdateAsync(x =>
					x.SetProperty(p => p.DisplayValue, p => p.DefaultDisplayValue));
		}
    }
}
