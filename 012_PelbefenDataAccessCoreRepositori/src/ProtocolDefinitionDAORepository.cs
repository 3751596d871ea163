/*
 * Serves protocol definitions and their per-language translation files, building on the generic
 * CRUD repository over the protocol definition set. List reads filter and order by OrderIndex,
 * then pass the query to GetAllAsync. Translation reads return new ProtocolTranslation objects. A
 * per-language lookup falls back to the translation in the configured default application
 * language. AutoNumber and file edits run as direct ExecuteUpdateAsync statements, while
 * AddTranslationAsync and RemoveTranslationAsync only stage changes in the context until it is
 * saved.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Query;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.AssetManagement.Protocols;
using Pelbefen.Domain.Entities.AccessLevels.Levels;
using Pelbefen.Domain.Specifications.Printouts;
using Pelbefen.Shared;
using Pelbefen.Shared.AssetManagement;
using Pelbefen.Utilities.DataQueries;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Pelbefen.DataAccess.Core.Repositories;

public class ProtocolDefinitionDAORepository(EntityContext context, AutoMapper.IMapper mapper) : CRUDDAORepository<ProtocolDefinition, ProtocolDefinitionEF>(context, mapper)
{

	/// <summary>
	/// Gives the inherited CRUD methods the set they query and change.
	/// </summary>
	protected override DbSet<ProtocolDefinitionEF> GetEntityRepository()
	{
		return _context.ProtocolDefinition;
	}

	public Task<DataAccessResult<ProtocolDefinition>> GetAllSystemAsync()
	{
		// A definition counts as system only when SystemCode has a value, and a new DataQuery is
		// passed in place of any caller options.
		return GetAllAsync(_context.ProtocolDefinition.Where(x => x.SystemCode.HasValue).OrderBy(x => x.OrderIndex), new DataQuery());
	}

	public async Task<DataAccessResult<ProtocolDefinition>> GetAllForDataTypeAsync(DataQuery dataQuery, List<ProtocolDataType> protocolDataTypes, List<PrintoutDataAccessLevel> accessLevel = null)
	{
		var query = _context.ProtocolDefinition.AsQueryable();

		// A null list skips the filter, but an empty list matches no rows.
		if (protocolDataTypes != null)
		{
			// The enum values become ints to compare with the integer DataType column in the
			// translated Contains.
			var dataTypes = protocolDataTypes.Select(x => (int)x).ToList();
			query = query.Where(x => dataTypes.Contains(x.DataType));
		}

		if (accessLevel != null)
		{
			// Without an access level list, definitions are not filtered by printout access.
			query = query.Where(new PrintoutAccessibleSpecification(accessLevel).ToExpression());
		}
		query = query.OrderBy(x => x.OrderIndex);
		return await GetAllAsync(query, dataQuery);
	}

	public async Task<List<ProtocolTranslation>> GetProtocolTranslationFileListAsync(Guid protocolDefinitionId)
	{
		return await _context.ProtocolTranslation
			.Where(x => x.ProtocolDefinitionId == protocolDefinitionId)
			.Select(x => new ProtocolTranslation
			{
				ProtocolDefinitionId = x.ProtocolDefinitionId,
				FileResourceId = x.FileResourceId,
				LanguageCode = x.LanguageCode
			})
			.ToListAsync();
	}

	public async Task<Guid?> GetProtocolMainTranslationFileAsync(Guid protocolDefinitionId)
	{
		List<ProtocolTranslation> translations = await _context.ProtocolTranslation
			.Where(x => x.ProtocolDefinitionId == protocolDefinitionId)
			.Select(x => new ProtocolTranslation
			{
				ProtocolDefinitionId = x.ProtocolDefinitionId,
				FileResourceId = x.FileResourceId,
				LanguageCode = x.LanguageCode
			})
			.ToListAsync();

		// Reads the default language id from configuration, with 1 passed as the fallback, and
		// casts it to LanguageCode.
		int langId = await new ConfigurationDAORepository(_context, mapper).GetIntValue(ConfigurationKey.LocalizationApplicationDefaultLanguage, 1);
		LanguageCode applicationLang = (LanguageCode)langId;
		// Returns null when no translation exists in the default language.
		return translations.Where(x => x.LanguageCode == applicationLang)
			.Select(x => x.FileResourceId)
			.FirstOrDefault();
	}

	public async Task<Guid?> GetProtocolTranslationFileIdAsync(Guid protocolDefinitionId, LanguageCode lang)
	{
		Guid? resourceId = await _context.ProtocolTranslation.Where(x => x.ProtocolDefinitionId == protocolDefinitionId)
			.Where(x => x.LanguageCode == lang)
			.Select(x => x.FileResourceId)
			.FirstOrDefaultAsync();
		// For example, asking for a language with no translation row yields null here, so the
		// default-language file id is returned.
		return resourceId ?? await GetProtocolMainTranslationFileAsync(protocolDefinitionId);
	}

	public async Task<ProtocolTranslation> GetProtocolTranslationAsync(Guid protocolDefinitionId, LanguageCode lang)
	{
		return await _context.ProtocolTranslation
			.Where(x => x.ProtocolDefinitionId == protocolDefinitionId)
			.Where(x => x.LanguageCode == lang)
			.Select(x => new ProtocolTranslation
			{
				Id = x.Id,
				DralaDexId = x.DralaDexId,
				ProtocolDefinitionId = x.ProtocolDefinitionId,
				FileResourceId = x.FileResourceId,
				LanguageCode = x.LanguageCode
			})
			.FirstOrDefaultAsync();
	}

	public async Task<int> EditProtocolAutoNumber(Guid protocolId, int autoNumber)
	{
		// Writes straight to the database and returns the affected row count, which is 0 when no
		// definition has this id.
		return await _context.ProtocolDefinition.Where(x => x.Id == protocolId)
					.ExecuteUpdateAsync(x => x.SetProperty(p => p.AutoNumber, autoNumber));
	}

	public async Task<int> IncrementProtocolAutoNumber(Guid protocolId)
	{
		IQueryable<ProtocolDefinitionEF> query = _context.ProtocolDefinition
			.Where(x => x.Id == protocolId);

		// The increment runs in the database as a single UPDATE of AutoNumber to AutoNumber + 1,
		// with no in-memory read first.
		return await query.ExecuteUpdateAsync(x =>
			x.SetProperty(p => p.AutoNumber, p => p.AutoNumber + 1));
	}

	#region Translation

	public Task AddTranslationAsync(ProtocolTranslation dao)
	{
		var daoEntity = mapper.Map<ProtocolTranslationEF>(dao);
		// Only marks the mapped entity as Added, and the row is inserted when the context is
		// saved.
		return _context.ProtocolTranslation.AddAsync(daoEntity).AsTask();
	}

	public Task EditTranslationFileAsync(Guid id, Guid fileId)
	{
		return _context.ProtocolTranslation.Where(x => x.Id == id)
						.ExecuteUpdateAsync(x => x.SetProperty(p => p.FileResourceId, fileId));
	}

	public async Task RemoveTranslationAsync(Guid id)
	{
		var translation = await _context.ProtocolTranslation.FindAsync(id);
		// Marks the found entity as Deleted, and the row is removed when the context is saved.
		_context.ProtocolTranslation.Remove(translation);
	}

	#endregion Translation
}
