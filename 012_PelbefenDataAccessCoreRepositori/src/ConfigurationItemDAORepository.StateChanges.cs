/*
 * Keeps the state fields of configuration items in an Entity Framework Core context: display
 * values, removal, archive, liquidation and map position, plus lookups that turn logins, types and
 * ids into item ids. Two write paths are used: set-based ExecuteUpdateAsync calls, which run at
 * once in the database and bypass the change tracker, and tracked load-modify-save calls through
 * SingleAsync, Update and SaveChangesAsync. Entities already tracked by the shared context are not
 * refreshed by the set-based updates. EFContext is the DbSet that several of these methods go
 * through.
 */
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
		#region Queries

		#region Set
		/// <summary>
		/// Rewrites the display value of every item tied to the user group and returns the number
		/// of rows changed, so zero means no item has that group.
		/// </summary>
		public async Task<int> EditCIUserGroupDisplayValue(Guid userGroupId, string displayValue)
		{
			return await _context.ConfigurationItem
				.Where(x => x.UserGroupId.HasValue && x.UserGroupId == userGroupId)
				.ExecuteUpdateAsync(x =>
					x.SetProperty(p => p.DisplayValue, displayValue));
		}

		/// <summary>
		/// All four fields are written as given, so a null argument clears that mark; an unknown id
		/// changes nothing and returns zero instead of throwing.
		/// </summary>
		public async Task<int> EditCIArchivedLiquidated(Guid id,
			Guid? archivingById, DateTime? archivingDate, Guid? liquidatedById, DateTime? liquidatedDate)
		{
			return await _context.ConfigurationItem
				.Where(x => x.Id == id)
				.ExecuteUpdateAsync(x => x
					.SetProperty(p => p.ArchivingById, archivingById)
					.SetProperty(p => p.ArchivingDate, archivingDate)
					.SetProperty(p => p.LiquidatedById, liquidatedById)
					.SetProperty(p => p.LiquidatedDate, liquidatedDate)
				);
		}

		/// <summary>
		/// Has no filter, so it rewrites every row, including soft-deleted ones. The model keeps no separate default: the name is the default display value.
		/// </summary>
		public async Task<int> ResetCIDisplayValueToDefault()
		{
			// The new value is a column expression, so each row copies its own Name inside the
			// database without loading the items.
			return await _context.ConfigurationItem
				.ExecuteUpdateAsync(x =>
					x.SetProperty(p => p.DisplayValue, p => p.Name));
		}

		/// <summary>
		/// Only asset items whose display value is null or empty are filled from Name, so a display
		/// value that is already set survives.
		/// </summary>
		public async Task<int> ResetCIAssetsDisplayValueToDefaultIfEmpty()
		{
			return await _context.ConfigurationItem
				.Where(x => x.AssetId.HasValue && string.IsNullOrEmpty(x.DisplayValue))
				.ExecuteUpdateAsync(x =>
					x.SetProperty(p => p.DisplayValue, p => p.Name));
		}

		/// <summary>
		/// Same rule as the asset variant, applied to items tied to a person.
		/// </summary>
		public async Task<int> ResetCIPersonsDisplayValueToDefaultIfEmpty()
		{
			return await _context.ConfigurationItem
				.Where(x => x.PersonId.HasValue && string.IsNullOrEmpty(x.DisplayValue))
				.ExecuteUpdateAsync(x =>
					x.SetProperty(p => p.DisplayValue, p => p.Name));
		}
		#endregion Set

		#region Remove
		/// <summary>
		/// Soft delete: the item is marked removed by the person. An unknown id throws.
		/// </summary>
		public async Task<int> RemoveAsync(Guid configurationItemId, Guid? personId)
		{
			var configurationItem = await EFContext.SingleAsync(cui => cui.Id == configurationItemId);

			configurationItem.RemovedDate = DateTime.UtcNow;
			configurationItem.RemovedById = personId;

			// Update marks every property as modified, so the whole row is written, not just the
			// two removal fields.
			EFContext.Update(configurationItem);
			// The count covers every pending change in the shared context, not only this item.
			return await _context.SaveChangesAsync();
		}

		/// <summary>
		/// Soft delete of the items of the licence inventory, marked removed by the person.
		/// </summary>
		public async Task<int> RemoveWithLicenseInventoryAsync(Guid licenseInventoryId, Guid? personId)
		{
			// Items already removed are skipped, so they keep their first removal date and
			// remover.
			return await EFContext
				.Where(cui => cui.LicenseInventoryId == licenseInventoryId && cui.RemovedDate == null)
				.ExecuteUpdateAsync(x => x
					.SetProperty(p => p.RemovedDate, DateTime.UtcNow)
					.SetProperty(p => p.RemovedById, personId));
		}
		#endregion Remove

		#region Edit
		/// <summary>
		/// Loads by id and throws if the id is missing; when it does not throw, the result is
		/// always true.
		/// </summary>
		public async Task<bool> EditConfigurationItemPositionAsync(UpdateConfigurationItemPositionCommand dao)
		{
			var configurationItemEF = await EFContext.SingleAsync(cui =>
				cui.Id == dao.Id);

			configurationItemEF.PositionX = dao.PositionX;
			configurationItemEF.PositionY = dao.PositionY;

			EFContext.Update(configurationItemEF);
			await _context.SaveChangesAsync();

			return true;
		}
		#endregion Edit

		/// <summary>
		/// Marks the item liquidated by the person. An unknown id throws.
		/// </summary>
		public async Task<int> MarkAsLiquidated(Guid configurationItemId, Guid personId)
		{
			var configurationItem = await EFContext.SingleAsync(ci => ci.Id == configurationItemId);

			// No check is made for an earlier mark, so a second call overwrites the first
			// liquidator and date.
			configurationItem.LiquidatedById = personId;
			configurationItem.LiquidatedDate = DateTime.UtcNow;

			EFContext.Update(configurationItem);
			return await _context.SaveChangesAsync();
		}

		/// <summary>
		/// Marks the item archived by the person. An unknown id throws.
		/// </summary>
		public async Task<int> MarkAsArchived(Guid configurationItemId, Guid personId)
		{
			var configurationItem = await EFContext.SingleAsync(ci => ci.Id == configurationItemId);

			configurationItem.ArchivingById = personId;
			configurationItem.ArchivingDate = DateTime.UtcNow;

			EFContext.Update(configurationItem);
			return await _context.SaveChangesAsync();
		}

		/// <summary>
		/// Brings the item back: its archive and liquidation marks are cleared.
		/// </summary>
		public async Task<int> Restore(Guid configurationItemId)
		{
			// The removal fields are left alone, so a soft-deleted item stays removed; an unknown
			// id returns zero.
			return await GetEntityRepository()
				.Where(x => x.Id == configurationItemId)
				.ExecuteUpdateAsync(x => x
					.SetProperty(p => p.ArchivingDate, (DateTime?)null)
					.SetProperty(p => p.ArchivingById, (Guid?)null)
					.SetProperty(p => p.LiquidatedDate, (DateTime?)null)
					.SetProperty(p => p.LiquidatedById, (Guid?)null));
		}
		#endregion Queries



		#region Private methods

		/// <summary>
		/// A null id returns null without a query to the database.
		/// </summary>
		private async Task<Guid?> QueryIssueCategorySystemCode(Guid? id)
		{
			if (!id.HasValue)
				return null;

			return await _context.IssueCategory
				.Where(x => x.Id == id)
				.Select(x => x.SystemCategoryCode)
				.FirstOrDefaultAsync();
		}

		private async Task<Guid?> QueryDictionaryValueSystemCodeById(Guid? id)
		{
			if (!id.HasValue)
				return null;

			return await _context.DictionaryValue
				.Where(x => x.Id == id)
				.Select(x => x.SystemValueCode)
				.FirstOrDefaultAsync();
		}

		private async Task<Guid?> QueryAttributeDefinitionCIRelationTypeId(Guid? id)
		{
			if (!id.HasValue)
				return null;

			return await _context.AttributeDefinition
				.Where(x => x.Id == id)
				.Select(x => x.CIRelationTypeId)
				.FirstOrDefaultAsync();
		}

		private async Task<Guid?> QueryConfigurationItemIdByPersonId(Guid? id)
		{
			if (!id.HasValue)
				return null;

			// The cast to Guid? makes a person with no item give null rather than an empty Guid.
			return await _context.ConfigurationItem
				.Where(x => x.PersonId.HasValue && x.PersonId == id)
				.Select(x => (Guid?)x.Id)
				.FirstOrDefaultAsync();
		}
		#endregion Private methods

		/// <summary>
		/// Runs whatever query the caller built and returns only its ids.
		/// </summary>
		public async Task<List<Guid>> GetAllIdsAsync(IQueryable<ConfigurationItemEF> q)
		{
			return await q
				.Select(x => x.Id)
				.ToListAsync();
		}

		/// <summary>
		/// For each person with a matching login, the first matching username becomes that person's
		/// key. Example: logins {a, b} and one person with login b give the key b.
		/// </summary>
		public async Task<Dictionary<string, Guid>> GetPersonIdsByListAsync(IEnumerable<string> logins)
		{
			var people = await _context.Person
				.Where(x => x.UserIdentity.Any(i => i.UserLogin.Any(l => logins.Contains(l.Username))))
				.Select(x => new { x.Id, Login = x.UserIdentity.SelectMany(i => i.UserLogin).Select(l => l.Username).FirstOrDefault(l => logins.Contains(l)) })
				.ToListAsync();

			// No match gives null, not an empty dictionary.
			if (people?.Count == 0)
			{
				return null;
			}

			// Every person-linked item is loaded, and the join runs in memory.
			var ciEFs = await _context.ConfigurationItem
				.Where(x => x.PersonId != null)
				.ToListAsync();

			// People without an item drop out of the join. A person with two items gives the same
			// login twice, and ToDictionary throws.
			var ciIds = people
				.Join(ciEFs, p => p.Id, ci => ci.PersonId, (p, ci) => new
				{
					PersonId = p.Id,
					Login = p.Login,
					CIId = ci.Id
				})
				.Where(t => t.Login != null)
				.ToDictionary(t => t.Login!, t => t.CIId);

			return ciIds;
		}

		public async Task<Dictionary<string, Guid>> GetAllConfigurationItemIdsForCITypeId(Guid ciTypeId)
		{
			// Soft-deleted items are skipped, and the result is keyed by Name, so two live items
			// of one type with the same name make ToDictionary throw.
			var environmentEF = await _context.ConfigurationItem
				.Where(xag => xag.CITypeId == ciTypeId && xag.RemovedDate == null)
				.ToListAsync();

			var ciIds = environmentEF
				.ToDictionary(t => t.Name, t => t.Id);

			return ciIds;
		}
		/// <summary>
		/// The removal, edit and mark methods read and track items through this set.
		/// </summary>
		public DbSet<ConfigurationItemEF> EFContext
		{
			get
			{
				return _context.ConfigurationItem;
			}
		}
	}
}
