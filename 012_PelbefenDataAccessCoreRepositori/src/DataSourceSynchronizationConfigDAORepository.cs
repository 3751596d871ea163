/*
 * Stores data source synchronization configurations through the shared CRUD base. Nested settings
 * (sources, object identification, field mapping, attribute relation mapping and sync options)
 * live in JSON text columns. MapDAOToEntity serializes these columns and MapEntity parses them
 * back, while scalar fields copy directly. Two query helpers select the active configurations and
 * the active ones tied to a scheduler definition.
 */
using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Newtonsoft.Json;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.Synchronization.DataSource;
using Pelbefen.Utilities.DataQueries;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public class DataSourceSynchronizationConfigDAORepository : CRUDDAORepository<DataSourceSynchronizationConfig, DataSourceSynchronizationConfigEF>
    {
        public DataSourceSynchronizationConfigDAORepository(EntityContext context, IMapper mapper) : base(context, mapper)
        {
        }

        protected override DbSet<DataSourceSynchronizationConfigEF> GetEntityRepository()
        {
            return _context.DataSourceSynchronizationConfig;
        }

        public override DataSourceSynchronizationConfigEF MapDAO(DataSourceSynchronizationConfig dao)
        {
            var entity = new DataSourceSynchronizationConfigEF();
            MapDAOToEntity(dao, entity);
            return entity;
        }
        public override void MapDAOToEntity(DataSourceSynchronizationConfig dao, DataSourceSynchronizationConfigEF entity)
        {
            entity.Id = dao.Id;
            entity.Name = dao.Name;
            entity.Sources = JsonConvert.SerializeObject(dao.Sources);
            entity.SourceType = dao.SourceType;
            entity.SourceObjectType = dao.SourceObjectType;
            entity.DestinationObjectTypeId = dao.DestinationObjectTypeId;
            entity.DestinationBusinessObject = dao.DestinationBusinessObject;
            entity.ObjectsIdentification = JsonConvert.SerializeObject(dao.ObjectsIdentification);
            entity.FieldMapping = JsonConvert.SerializeObject(dao.FieldMapping);
            // The domain property AttributeRelationMapping is stored in the CustomAttributeMapping
            // column. Because the names differ, renaming either side means changing this line and
            // the matching read in MapEntity together.
            entity.CustomAttributeMapping = JsonConvert.SerializeObject(dao.AttributeRelationMapping);
            entity.SynchronizationOptions = JsonConvert.SerializeObject(dao.SynchronizationOptions);
            entity.Description = dao.Description;
            entity.IsActive = dao.IsActive;
            entity.Module = dao.Module;
            entity.TaskSchedulerDefinitionId = dao.TaskSchedulerDefinitionId;
        }

        public override DataSourceSynchronizationConfig MapEntity(DataSourceSynchronizationConfigEF entity)
        {
            var dao = new DataSourceSynchronizationConfig();
            dao.Id = entity.Id;
            dao.Name = entity.Name;
            // A NULL column leaves Sources at the value a new configuration object starts with,
            // and the parser is not called.
            if (entity.Sources != null)
            {
                dao.Sources = JsonConvert.DeserializeObject<DataSources>(entity.Sources);
            }
            dao.SourceType = entity.SourceType;
            dao.SourceObjectType = entity.SourceObjectType;
            dao.DestinationObjectTypeId = entity.DestinationObjectTypeId;
            dao.DestinationBusinessObject = entity.DestinationBusinessObject;
            if (entity.ObjectsIdentification != null)
            {
                dao.ObjectsIdentification = JsonConvert.DeserializeObject<DataSourceObjectsIdentification>(entity.ObjectsIdentification);
            }
            if (entity.FieldMapping != null)
            {
                dao.FieldMapping = JsonConvert.DeserializeObject<DataSourceFieldMapping>(entity.FieldMapping);
            }
            // Unlike the other JSON columns, this one never comes back null on the object. A NULL
            // column, or the literal text null in any case, yields an empty mapping with an empty
            // Mappings list. For example, a null mapping saved by MapDAOToEntity is stored as
            // "null", which upper-cases to "NULL" and takes the else branch. Callers can therefore
            // iterate Mappings directly.
            if (entity.CustomAttributeMapping != null && entity.CustomAttributeMapping.ToUpper() != "NULL")
            {
                dao.AttributeRelationMapping = JsonConvert.DeserializeObject<DataSourceAttributeRelationCIMapping>(entity.CustomAttributeMapping);
            }
            else
            {
                dao.AttributeRelationMapping = new DataSourceAttributeRelationCIMapping
                {
                    Mappings = new List<DataSourceAttributeRelationCIPair>()
                };
            }
            if (entity.SynchronizationOptions != null)
            {
                dao.SynchronizationOptions = JsonConvert.DeserializeObject<DataSourceSyncOptions>(entity.SynchronizationOptions);
            }
            dao.Description = entity.Description;
            dao.IsActive = entity.IsActive;
            dao.Module = entity.Module;
            dao.TaskSchedulerDefinitionId = entity.TaskSchedulerDefinitionId;
            return dao;
        }

        /// <summary>
        /// Converts each row through MapEntity and keeps the input order.
        /// </summary>
        public override List<DataSourceSynchronizationConfig> MapEntityList(List<DataSourceSynchronizationConfigEF> entities)
        {
            var daoList = new List<DataSourceSynchronizationConfig>();
            foreach (var entity in entities)
            {
                daoList.Add(MapEntity(entity));
            }
            return daoList;
        }

        public Task<DataAccessResult<DataSourceSynchronizationConfig>> GetAllActive()
        {
            // Passes an empty DataQuery, so the result is limited only by the active flag.
            return GetAllAsync(_context.DataSourceSynchronizationConfig.Where(x => x.IsActive), new DataQuery());
        }

        public Task<DataAccessResult<DataSourceSynchronizationConfig>> GetAllScheduled()
        {
            // A configuration counts as scheduled only when it both references a scheduler
            // definition and is active. An inactive configuration that has a definition id is left
            // out.
            return GetAllAsync(_context.DataSourceSynchronizationConfig.Where(x => x.TaskSchedulerDefinitionId.HasValue && x.IsActive), new DataQuery());
        }
    }
}
