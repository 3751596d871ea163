/*
 * Reads the configuration group tree through Entity Framework Core. It finds children and parents,
 * builds the ancestor chain from a group up to the root (the root itself left out), and walks down
 * from the root to collect groups where a configuration key's value is inherited from the nearest
 * group that sets it. Those walks run one or two queries per visited group, so their cost grows
 * with the size of the tree. GetAllDtosAsync projects groups straight into DTOs with paging
 * metadata.
 */
using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Extensions;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.Configurations;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.Settings.ConfigurationGroups;
using Pelbefen.Web.DTO.Settings.ConfigurationGroups.Queries;

namespace Pelbefen.DataAccess.Core.Repositories;

public class ConfigurationGroupDAORepository : TreeStructureDAORepository<ConfigurationGroup, ConfigurationGroupEF>
{
	public ConfigurationGroupDAORepository(EntityContext context, IMapper mapper) : base(context, mapper) { }

	protected override DbSet<ConfigurationGroupEF> GetEntityRepository()
	{
		return _context.ConfigurationGroup;
	}

	/// <summary>
	/// A null parentId selects root groups, because EF Core turns the nullable comparison into an
	/// IS NULL test.
	/// </summary>
	public Task<DataAccessResult<ConfigurationGroup>> GetByParentId(Guid? parentId)
	{
		return GetAllAsync(GetEntityRepository().Where(x => x.ParentId == parentId), new DataQuery());
	}

	/// <summary>
	/// Yields null both for a root group and for an id that matches no group.
	/// </summary>
	public Task<Guid?> GetParentId(Guid? id)
	{
		return GetEntityRepository().Where(x => x.Id == id).Select(x => x.ParentId).FirstOrDefaultAsync();
	}

	/// <summary>
	/// Walks upward from the given group, which is itself included, and adds each non-root group
	/// before moving to its parent. The root ends the walk without being added. Reversing the list
	/// gives a top-down order: for Root, A, B, calling with B adds B, then A, then stops, and
	/// returns [A, B].
	/// </summary>
	public async Task<List<Guid>> GetHierarchyIdsWithoutRoot(Guid configurationGroupId)
	{
		List<Guid> groups = [];
		await GetHierarchyRecursive(configurationGroupId);
		groups.Reverse();
		return groups;

		async Task GetHierarchyRecursive(Guid configurationGroupId)
		{
			ConfigurationGroupEF? parentRoot = await _context.ConfigurationGroup
				.FirstOrDefaultAsync(x => x.Id == configurationGroupId);

			if (parentRoot.ParentId == null)
			{
				return;
			}

			groups.Add(parentRoot.Id);
			await GetHierarchyRecursive(parentRoot.ParentId.Value);
		}
	}

	/// <summary>
	/// Same upward walk as GetHierarchyIdsWithoutRoot, but it loads entities without tracking and
	/// maps them to domain objects.
	/// </summary>
	public async Task<List<ConfigurationGroup>> GetHierarchyWithoutRoot(Guid configurationGroupId)
	{
		List<ConfigurationGroupEF> groups = [];
		await GetHierarchyRecursive(configurationGroupId);
		groups.Reverse();
		return MapEntityList(groups);

		async Task GetHierarchyRecursive(Guid configurationGroupId)
		{
			ConfigurationGroupEF? parentRoot = await _context.ConfigurationGroup.AsNoTracking()
				.FirstOrDefaultAsync(x => x.Id == configurationGroupId);

			if (parentRoot.ParentId == null)
			{
				return;
			}

			groups.Add(parentRoot);
			await GetHierarchyRecursive(parentRoot.ParentId.Value);
		}
	}

	public async Task<List<Guid?>> GetAllWithEnabledConfigurationIds(string configurationKey)
	{
		List<Guid?> cfgs = [];

		ConfigurationGroupEF? Entity = await _context.ConfigurationGroup.
			FirstOrDefaultAsync(x => x.ParentId == null);

		await Get(Entity);

		return cfgs;

		// A group's own configuration for the key overrides the flag passed from its parent;
		// otherwise the group inherits it. The root also matches configurations with no group.
		// Only a value equal to "true", ignoring case, counts as enabled. The root is reported as
		// null. For example, if the root sets true, child A sets False and A's child B sets
		// nothing, the result is [null] plus the ids of the root's other children that don't
		// override the value.
		async Task Get(ConfigurationGroupEF configurationGroup, bool keyValue = false)
		{
			ConfigurationEF? cfg = await _context.Configuration
				.FirstOrDefaultAsync(x => (x.ConfigurationGroupId == configurationGroup.Id || (configurationGroup.ParentId == null && x.ConfigurationGroupId == null)) && x.Key == configurationKey);

			if (cfg != null)
			{
				keyValue = cfg.Value?.ToLower() == "true";
			}

			if (keyValue)
			{
				if (configurationGroup.ParentId != null)
				{
					cfgs.Add(configurationGroup.Id);
				}
				else
				{
					cfgs.Add(null);
				}
			}

			List<ConfigurationGroupEF> childrens = await _context.ConfigurationGroup.
				Where(x => x.ParentId == configurationGroup.Id).ToListAsync();

			foreach (ConfigurationGroupEF children in childrens)
			{
				await Get(children, keyValue);
			}
		}
	}

	public async Task<List<Guid?>> GetAllContainingTextConfigurationIds(string configurationKey, string text)
	{
		List<Guid?> cfgs = [];

		ConfigurationGroupEF? Entity = await _context.ConfigurationGroup.
			FirstOrDefaultAsync(x => x.ParentId == null);

		await Get(Entity);

		return cfgs;

		// Inherits the lowercased value in the same way and includes a group when that value
		// contains the lowercased text. A null text becomes empty, so it matches any group that
		// has a value in effect.
		async Task Get(ConfigurationGroupEF configurationGroup, string? textValue = null)
		{
			ConfigurationEF? cfg = await _context.Configuration
				.FirstOrDefaultAsync(x => (x.ConfigurationGroupId == configurationGroup.Id || (configurationGroup.ParentId == null && x.ConfigurationGroupId == null)) && x.Key == configurationKey);

			if (cfg != null)
			{
				textValue = cfg.Value?.ToLower();
			}

			if (textValue?.Contains(text?.ToLower() ?? string.Empty) ?? false)
			{
				if (configurationGroup.ParentId != null)
				{
					cfgs.Add(configurationGroup.Id);
				}
				else
				{
					cfgs.Add(null);
				}
			}

			List<ConfigurationGroupEF> childrens = await _context.ConfigurationGroup.
				Where(x => x.ParentId == configurationGroup.Id).ToListAsync();

			foreach (ConfigurationGroupEF children in childrens)
			{
				await Get(children, textValue);
			}
		}
	}

	public async Task<DataAccessResult<ConfigurationGroupDto>> GetAllDtosAsync(DataQuery dataQuery)
	{
		IQueryable<ConfigurationGroupEF> query = GetEntityRepository();

		// The ParentId filter and the OnlyRoots filter stack, so setting both gives no rows.
		if (dataQuery is GetConfigurationGroupsListQuery q1 && q1.ParentId != null)
		{
			query = query.Where(x => x.ParentId == q1.ParentId);
		}

		if (dataQuery is GetConfigurationGroupsListQuery { OnlyRoots: true })
		{
			query = query.Where(x => x.ParentId == null);
		}

		query = query.ApplyDataQuery(dataQuery);

		List<ConfigurationGroupDto> data = await query.Select(x => new ConfigurationGroupDto
		{
			Id = x.Id,
			DralaDexId = x.DralaDexId,
			Name = x.Name,
			ParentId = x.ParentId,
			HasChildren = x.Children.Any()
		}).ToListAsync();

		// A non-zero page size takes the total from a count over the request filters. Without one,
		// the total is the number of rows the query returns and becomes the page size; the page
		// defaults to 1.
		bool shouldCount = (dataQuery?.DataSourceRequest?.PageSize ?? 0) != 0;
		int count = (await query.ToListAsync()).Count;

		if (shouldCount)
		{
			count = await query.ApplyFilter(dataQuery.DataSourceRequest?.Filters).CountAsync();
		}

		DataAccessResult<ConfigurationGroupDto> result = new(data);
		result.SetPage(dataQuery.DataSourceRequest?.Page ?? 1);
		result.SetPageSize(shouldCount ? (dataQuery.DataSourceRequest?.PageSize ?? count) : count);
		result.SetTotalCount(count);

		return result;
	}
}
