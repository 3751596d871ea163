/*
 * Reads and writes work schedule rows through an EF Core context, using AutoMapper to convert
 * between the WorkScheduleEF entity and the WorkSchedule domain type. Queries convert their
 * results with MapEntity or MapEntityList, and writes convert the domain object back with MapDAO
 * or MapDAOToEntity. Add and edit only change what the context tracks, while EditStatusAsync
 * writes to the database at once.
 */
using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Entities.Helpers;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.WorkSchedules;
using Pelbefen.Shared.WorkSchedules;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public class WorkScheduleDAORepository
    {
        private readonly EntityContext context;
        private readonly IMapper mapper;

        public WorkScheduleDAORepository(EntityContext context, IMapper mapper)
        {
            this.context = context;
            this.mapper = mapper;
        }

        /// <summary>
        /// Overridable source of the set for AnyAsync, AddAsync and EditAsync; the query methods
        /// use context.WorkSchedule directly.
        /// </summary>
        protected DbSet<WorkScheduleEF> GetEntityRepository()
        {
            return context.WorkSchedule;
        }

        public Task<bool> AnyAsync()
        {
            return GetEntityRepository().AnyAsync();
        }

        /// <summary>
        /// AsNoTracking keeps the loaded rows out of the change tracker, so changing them and
        /// saving the context writes nothing back.
        /// </summary>
        public async Task<List<WorkSchedule>> GetByWorkerTypeAsNoTracking(WorkerType workerType)
        {
            var entities = await context.WorkSchedule
                .Where(x => x.WorkerType == workerType)
                .AsNoTracking()
                .ToListAsync();

            return MapEntityList(entities);
        }

        /// <summary>
        /// Loads every row of the worker type through ForUpdate but returns only the first, in the
        /// order the database gives since there is no OrderBy; null when none match.
        /// </summary>
        public async Task<WorkSchedule?> GetForUpdate(WorkerType workerType)
        {
            var entities = await context.WorkSchedule
                .ForUpdate(context)
                .Where(x => x.WorkerType == workerType)
                .ToListAsync();

            if (!entities.Any())
                return null;

            return MapEntity(entities[0]);
        }

        public async Task<List<WorkSchedule>> GetAllForWebHostForUpdate(Guid hostId)
        {
            var entities = await context.WorkSchedule
                .ForUpdate(context)
                .Where(x => x.WebhostId == hostId)
                .ToListAsync();

            return MapEntityList(entities);
        }

        /// <summary>
        /// Needed for BackgroundServices where there is no web host. Does not lock the rows.
        /// </summary>
        public async Task<List<WorkSchedule>> GetAll()
        {
            var entities = await context.WorkSchedule.ToListAsync();

            return MapEntityList(entities);
        }

        /// <summary>
        /// Only queues an insert in the context; the row reaches the database on the context's next
        /// save.
        /// </summary>
        public virtual Task AddAsync(WorkSchedule dao)
        {
            var entity = MapDAO(dao);

            return GetEntityRepository().AddAsync(entity).AsTask();
        }

        public virtual async Task EditAsync(WorkSchedule dao)
        {
            // FindAsync returns a tracked entity, so mapping the domain values onto it lets the
            // change tracker record the edits for the next save.
            WorkScheduleEF? entity = await GetEntityRepository().FindAsync(dao.Id);

            MapDAOToEntity(dao, entity);
        }

        /// <summary>
        /// Only updates Status, StatusMessage, UpdatedDate, FinishedDate and CreatedDate. No entities are tracked by the DbSet
        /// </summary>
        public virtual async Task EditStatusAsync(WorkSchedule dao)
        {
            // ExecuteUpdateAsync sends one UPDATE straight to the database without a save, so
            // entities already loaded in this context keep their old values; an unknown Id updates
            // zero rows.
            await context.WorkSchedule
                .Where(x => x.Id == dao.Id)
                .ExecuteUpdateAsync(x =>
                {
                    x.SetProperty(y => y.Status, dao.Status)
                    .SetProperty(y => y.StatusMessage, dao.StatusMessage)
                    .SetProperty(x => x.UpdatedDate, dao.UpdatedDate)
                        .SetProperty(x => x.FinishedDate, dao.FinishedDate)
                        .SetProperty(x => x.CreatedDate, dao.CreatedDate);
                });
        }

        public virtual WorkScheduleEF MapDAO(WorkSchedule dao)
        {
            return mapper.Map<WorkScheduleEF>(dao);
        }

        public virtual void MapDAOToEntity(WorkSchedule dao, WorkScheduleEF entity)
        {
            mapper.Map(dao, entity);
        }

        public virtual WorkSchedule MapEntity(WorkScheduleEF entity)
        {
            return mapper.Map<WorkSchedule>(entity);
        }

        public virtual List<WorkSchedule> MapEntityList(List<WorkScheduleEF> entities)
        {
            return mapper.Map<List<WorkSchedule>>(entities);
        }
    }
}
