/*
 * Stores and lists the action-log entries that belong to scheduled agent task logs. AddAsync
 * builds an entity from a create command, saves it at once and returns its new id. GetAllForGrid
 * narrows the entries by optional log, schedule and agent ids, lets a grid "AgentName" column
 * filter and sort on the agent's network name, and projects each row into an inline DTO carrying a
 * summary of its parent log. It returns that list together with a count of all filtered matches.
 */
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.DataAccess.Entities.Models.AgentsInventory;
using Microsoft.EntityFrameworkCore;
using Pelbefen.Domain.Entities.AgentsInventory;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.Web.DTO.AgentsInventory.AgentTaskScheduledActionLog;
using Pelbefen.Web.DTO.AgentsInventory.AgentTaskScheduledActionLog.Commands;
using Pelbefen.Web.DTO.AgentsInventory.AgentTaskScheduledLog.Queries;
using Pelbefen.Web.DTO.AgentsInventory.AgentTaskScheduledLog;
using AutoMapper;
using Pelbefen.DataAccess.Core.Extensions;

namespace Pelbefen.DataAccess.Core.Repositories;

/// <summary>
/// DAO for CRUD-action with <see cref="AgentTaskScheduledActionLogEF"/>
/// </summary>
public class AgentTaskScheduledActionLogDAORepository(EntityContext context, IMapper mapper) : CRUDDAORepository<AgentTaskScheduledActionLog, AgentTaskScheduledActionLogEF>(context, mapper)
{
    #region Methods

    /// <inheritdoc/>
    protected override DbSet<AgentTaskScheduledActionLogEF> GetEntityRepository()
    {
        // The base repository works against this set for its generic operations.
        return _context.AgentTaskScheduledActionLog;
    }

    /// <summary>
    /// Create a new entry in the action log of a <see cref="AgentTaskScheduledLog"/>.
    /// </summary>
    /// <param name="command">Data for newly created entry.</param>
    /// <returns>Id of newly created entity.</returns>
    public async Task<Guid> AddAsync(CreateAgentTaskScheduledActionLogCommand command)
    {
        // The new entry is stamped with the context's DralaDexId, not a value from the
        // command, so the caller cannot set it.
        AgentTaskScheduledActionLogEF entity = new()
        {
            Id = Guid.NewGuid(),
            DralaDexId = _context.DralaDexId,
            AgentTaskScheduledLogId = command.AgentTaskScheduledLogId,
            AgentActionDefinitionId = command.AgentActionDefinitionId,
            Status = command.Status,
            DurationInMilliseconds = command.DurationInMilliseconds,
            ExitCode = command.ExitCode,
            StandardOutput = command.StandardOutput,
            ErrorOutput = command.ErrorOutput,
            DomainName = command.DomainName,
            UserAccount = command.UserAccount,
        };
        // The id is generated in the initializer above, so it is known before saving and is
        // returned unchanged after SaveChangesAsync.
        await GetEntityRepository().AddAsync(entity);
        await _context.SaveChangesAsync();
        return entity.Id;
    }

    /// <summary>
    /// Retrieve all entities for the grid.
    /// </summary>
    /// <param name="dataQuery">Paging and ordering parameters.</param>
    /// <returns>Paged result of <see cref="AgentTaskScheduledActionLogInlineDto"/> and its total result.</returns>
    public async Task<DataAccessResult<AgentTaskScheduledActionLogInlineDto>> GetAllForGrid(GetAgentTaskScheduledLogInlineListQuery dataQuery)
    {
        // Each optional id below adds its own Where, so supplied filters combine with AND; with
        // none supplied, every entry is a candidate.
        IQueryable<AgentTaskScheduledActionLogEF> query = GetEntityRepository();

        if (dataQuery.AgentTaskScheduledLogId.HasValue)
        {
            // Reading .Value is guarded by the HasValue check, so a missing id never reaches the
            // expression.
            query = query.Where(x => x.AgentTaskScheduledLogId == dataQuery.AgentTaskScheduledLogId.Value);
        }

        if (dataQuery.AgentTaskScheduledId.HasValue)
        {
            // Filters through the parent log, so only entries whose log belongs to that schedule
            // remain.
            query = query.Where(x => x.AgentTaskScheduledLog.AgentTaskScheduledId == dataQuery.AgentTaskScheduledId.Value);
        }

        if (dataQuery.AgentId.HasValue)
        {
            query = query.Where(x => x.AgentTaskScheduledLog.AgentId == dataQuery.AgentId.Value);
        }

        // The grid knows the agent only by the name "AgentName" (bare or under
        // AgentTaskScheduledLog), which does not exist on the entity, so both providers translate
        // it to the agent's NetworkName.
        new DataFilterBuilder<AgentTaskScheduledActionLogEF>()
            .AddFilterProvider(descriptor =>
            {
                if (descriptor.Member == "AgentName" || descriptor.Member == "AgentTaskScheduledLog.AgentName")
                {
                    // The value is captured into a local so the returned expression holds a fixed
                    // string; a filter of "srv" keeps entries whose agent network name contains
                    // "srv".
                    string value = descriptor.ConvertedValue.ToString()!;
                    return x => x.AgentTaskScheduledLog.Agent.NetworkName.Contains(value);
                }
                // Null means this provider offers no expression for any other member.
                return null;
            })
            .AddSortProvider(descriptor =>
            {
                if (descriptor.Member == "AgentName" || descriptor.Member == "AgentTaskScheduledLog.AgentName")
                {
                    return x => x.AgentTaskScheduledLog.Agent.NetworkName;
                }
                return null;
            })
            .BuildAndApply(dataQuery.DataSourceRequest);

        // Projecting straight into the DTO lets EF join through the navigations without Include,
        // and AsNoTracking skips change tracking for these read-only rows.
        List<AgentTaskScheduledActionLogInlineDto> dtos = await query.AsNoTracking().ApplyDataQuery(dataQuery).Select(x =>
        new AgentTaskScheduledActionLogInlineDto
        {
            Id = x.Id,
            AgentTaskScheduledLogId = x.AgentTaskScheduledLogId,
            AgentActionDefinitionId = x.AgentActionDefinitionId,
            AgentActionDefinitionName = x.AgentActionDefinition.Name,
            AgentTaskScheduledLog = new()
            {
                Id = x.AgentTaskScheduledLog.Id,
                AgentId = x.AgentTaskScheduledLog.AgentId,
                AgentTaskScheduledId = x.AgentTaskScheduledLog.AgentTaskScheduledId,
                AgentName = x.AgentTaskScheduledLog.Agent.NetworkName,
                Status = x.AgentTaskScheduledLog.Status,
            },
            Status = x.Status,
            DurationInMilliseconds = x.DurationInMilliseconds,
            ExitCode = x.ExitCode,
            StandardOutput = x.StandardOutput,
            ErrorOutput = x.ErrorOutput,
            DomainName = x.DomainName,
            UserAccount = x.UserAccount,
        }).ToListAsync();

        DataAccessResult<AgentTaskScheduledActionLogInlineDto> _result = new(dtos);
        // The count uses only the grid filters on the id-narrowed query, not the whole data query,
        // so it reports every match rather than the page size: 20 rows returned from 120 matches
        // give a total of 120.
        _result.SetTotalCount(
            await query.ApplyFilter(dataQuery.DataSourceRequest?.Filters)
                .CountAsync());
        return _result;
    }
    #endregion
}
