using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Extensions;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.DataAccess.Entities.Models.Scheduler;
using Pelbefen.Web.DTO.CMDB.ScheduleDefinition.Queries;
using Pelbefen.Web.DTO.Core.ScheduleDefinition;
using Pelbefen.Domain.Entities.Core.Schedule;

namespace Pelbefen.DataAccess.Core.Repositories;

/// <summary>
///     This class represents a DAO for the ConfigurationItemSchedule.
/// </summary>
public class ConfigurationItemScheduleDAORepository(EntityContext context, IMapper mapper) :
	CRUDDAORepository<Domain.Specifications.ConfigurationItemRelations.ConfigurationItemSchedule,
		ConfigurationItemScheduleEF>(context, mapper)
{
	protected override DbSet<ConfigurationItemScheduleEF> GetEntityRepository()
	{
		return _context.ConfigurationItemSchedule;
	}


	/// <summary>
	///     Check if the Schedule is existing in the database.
	/// </summary>
	/// <param name="configurationItemId">Configuration Item ID</param>
	/// <param name="scheduleId">Schedule ID</param>
	public async Task<bool> ExistsCISchedule(Guid configurationItemId, Guid scheduleId)
	{
		return await GetEntityRepository().AnyAsync(x =>
			x.ConfigurationItemId == configurationItemId && x.ScheduleDefinitionId == scheduleId);
	}


	/// <summary>
	///     Finds the relation between a configuration item and a schedule.
	/// </summary>
	/// <param name="configurationItemId">Configuration Item ID</param>
	/// <param name="scheduleId">Schedule Id</param>
	public ConfigurationItemScheduleEF FindConfigurationItemSchedule(Guid configurationItemId, Guid scheduleId)
	{
		return _context.ConfigurationItemSchedule.Where(x =>
			x.ConfigurationItemId == configurationItemId && x.ScheduleDefinitionId == scheduleId).FirstOrDefault();
	}

	/// <summary>
	///     Removes CI from Schedule
	/// </summary>
	/// <param name="configurationItemId">Configuration Item ID</param>
	/// <param name="scheduleId">Schedule ID.</param>
	public async Task<bool> DetachCIFromSchedule(Guid configurationItemId, Guid scheduleId)
	{
		// Runs synchronously before removal; if several rows match the pair, only the first one
		// found is removed.
		var ciForDelete = FindConfigurationItemSchedule(configurationItemId, scheduleId);

		if (ciForDelete != null)
		{
			//remove from database
			_context.ConfigurationItemSchedule.Remove(ciForDelete);
			return true;
		}

		// False means there was no link to remove, so callers can tell an unchanged state apart
		// from a removal.
		return false;
	}

	/// <summary>
	///     Gets the CI Schedules.
	/// </summary>
	/// <param name="CIid">Indicate configuration item id</param>
	public DataAccessResult<ScheduleDefinition> GetCISchedules(Guid CIid)
	{
		// Returns the schedules linked to one item, mapped to domain objects; an item with no
		// links gives an empty result.
		var result = _context.ConfigurationItemSchedule.Include(x => x.ScheduleDefinition)
			.Where(c => c.ConfigurationItemId == CIid).Select(c => c.ScheduleDefinition).ToList();

		var retVal = new DataAccessResult<ScheduleDefinition>(mapper.Map<List<ScheduleDefinition>>(result));
		return retVal;
	}

	/// <summary>
	///     Gets the schedule definitions that are not yet assigned to the given CIs.
	/// </summary>
	/// <param name="dataQuery">DataQuery.</param>
	public async Task<DataAccessResult<ScheduleDefinitionDto>> GetAllAvailableToCIs(
		GetScheduleDefinitionsListQuery dataQuery)
	{
		var baseQuery = _context.ScheduleDefinition.AsQueryable();

		// With a null or empty id list every schedule definition counts as available.
		if (dataQuery.CIIds != null && dataQuery.CIIds.Count > 0)
		{
			// Drops any schedule already linked to at least one of the chosen items. For items A
			// and B, a schedule linked only to B is excluded too.
			baseQuery = baseQuery.Where(x => !_context.ConfigurationItemSchedule.Any(rel =>
				dataQuery.CIIds.Contains(rel.ConfigurationItemId) && rel.ScheduleDefinitionId == x.Id
			));
		}

		var res = await baseQuery
			.ApplyDataQuery(dataQuery)
			.Select(x => new ScheduleDefinitionDto
			{
				Id = x.Id,
				Name = x.Name,
				Description = x.Description

			}).ToListAsync();

		var baseDTO = new DataAccessResult<ScheduleDefinitionDto>(res);
		// The count repeats the sorting, filters and includes but not paging, so the total covers
		// all matches while the page holds only some of them.
		baseDTO.SetTotalCount(await baseQuery
			.ApplySorts(dataQuery.DataSourceRequest?.Sorts)
			.ApplyFilter(dataQuery.DataSourceRequest?.Filters)
			.ApplyIncludes(dataQuery.With)
			.CountAsync());
		return baseDTO;
	}

	/// <summary>
	///     Assigns a configuration item to schedule
	/// </summary>
	/// <param name="ciIds">List of indicates configuration item IDs</param>
	/// <param name="scheduleId">indicates Schedule ID</param>
	public async Task AssingCIsToSchedule(List<Guid> ciIds, Guid scheduleId)
	{
		//insert Schedule item in database
		foreach (var ciId in ciIds)
		{
			// Checks the database, not pending additions, so a duplicate id in ciIds is added
			// twice within one call.
			var ci = await ExistsCISchedule(ciId, scheduleId);

			if (ci == false)
			{
				// Adds to the context only; the caller must save changes for the links to persist.
				await GetEntityRepository().AddAsync(new ConfigurationItemScheduleEF
				{
					Id = Guid.NewGuid(),
					DralaDexId = _context.DralaDexId!,
					ConfigurationItemId = ciId,
					ScheduleDefinitionId = scheduleId
				});
			}
		}
	}
}
