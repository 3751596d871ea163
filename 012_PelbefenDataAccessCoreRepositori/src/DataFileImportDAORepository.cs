/*
 * Persists data file import records through the shared CRUD base, converting between the domain
 * import object and its EF row. The four structured parts (identification, field mapping, import
 * options and import result) are stored as JSON text columns. MapDAOToEntity serializes them on
 * write and MapEntity parses them on read, while scalar fields copy straight across. Queries
 * narrow the set by module and business object before handing it to the base GetAllAsync, which
 * then applies the DataQuery.
 */
using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Newtonsoft.Json;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities;
using Pelbefen.Domain.Entities.DataFileImport;
using Pelbefen.Utilities.DataQueries;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public class DataFileImportDAORepository : CRUDDAORepository<DataFileImport, DataFileImportEF>
    {
        public DataFileImportDAORepository(EntityContext context, IMapper mapper) : base(context, mapper)
        {
        }

        protected override DbSet<DataFileImportEF> GetEntityRepository()
        {
            return _context.DataFileImport;
        }
        /// <summary>
        /// Filters on an exact module and business object pair. The filter stays an IQueryable, so
        /// it runs in the database together with whatever the DataQuery adds.
        /// </summary>
        public Task<DataAccessResult<DataFileImport>> GetAllAsync(int module, int businessObject, DataQuery dataQuery)
        {
            return base.GetAllAsync(GetEntityRepository().Where(x => x.Module == module && x.BusinessObject == businessObject), dataQuery);
        }

        public Task<DataAccessResult<DataFileImport>> GetAllAsync(int module, List<int> businessObjects, DataQuery dataQuery)
        {
            // EF turns the list into an IN condition. An empty list matches no rows, so module 3
            // with an empty list finds nothing rather than every import of module 3.
            return base.GetAllAsync(GetEntityRepository().Where(x => x.Module == module && businessObjects.Contains(x.BusinessObject)), dataQuery);
        }

        public override Task AddAsync(DataFileImport dao)
        {
            // The creation time is set here from the local clock. It overwrites any value the
            // caller put on the object before the base add runs.
            dao.CreatedDate = DateTime.Now;
            return base.AddAsync(dao);
        }

        public override DataFileImportEF MapDAO(DataFileImport dao)
        {
            var entity = new DataFileImportEF();
            MapDAOToEntity(dao, entity);
            return entity;
        }
        public override void MapDAOToEntity(DataFileImport dao, DataFileImportEF entity)
        {
            entity.Id = dao.Id;
            // Newtonsoft writes a null object as the text null, so a missing part is stored as
            // that literal rather than as a database NULL.
            entity.Identification = JsonConvert.SerializeObject(dao.Identification);
            entity.FieldsMapping = JsonConvert.SerializeObject(dao.FieldsMapping);
            entity.ImportOptions = JsonConvert.SerializeObject(dao.ImportOptions);
            entity.ImportResult = JsonConvert.SerializeObject(dao.ImportResult);
            entity.Status = dao.Status;
            entity.Progress = dao.Progress;
            entity.Module = dao.Module;
            entity.BusinessObject = dao.BusinessObject;
            entity.StartDate = dao.StartDate;
            entity.EndDate = dao.EndDate;
            entity.CreatedDate = dao.CreatedDate;
            entity.ImportFileId = dao.ImportFileId;
        }

        public override DataFileImport MapEntity(DataFileImportEF entity)
        {
            var dao = new DataFileImport();
            dao.Id = entity.Id;
            // Each JSON column is parsed only when the column is not NULL. A stored literal null
            // parses back to a null object.
            if (entity.Identification != null)
            {
                dao.Identification = JsonConvert.DeserializeObject<Domain.Entities.Synchronization.DataSource.DataSourceObjectsIdentification>(entity.Identification);
            }
            if (entity.FieldsMapping != null)
            {
                dao.FieldsMapping = JsonConvert.DeserializeObject<Domain.Entities.Synchronization.DataSource.DataSourceFieldMapping>(entity.FieldsMapping);
            }
            if (entity.ImportOptions != null)
            {
                dao.ImportOptions = JsonConvert.DeserializeObject<DataFileImportOptions>(entity.ImportOptions);
            }
            if (entity.ImportResult != null)
            {
                dao.ImportResult = JsonConvert.DeserializeObject<DataFileImportResult>(entity.ImportResult);
            }
            dao.Status = entity.Status;
            dao.Progress = entity.Progress;
            dao.Module = entity.Module;
            dao.BusinessObject = entity.BusinessObject;
            dao.StartDate = entity.StartDate;
            dao.EndDate = entity.EndDate;
            dao.CreatedDate = entity.CreatedDate;
            dao.ImportFileId = entity.ImportFileId;
            // ImportFile is a navigation property. It is mapped through AutoMapper only when the
            // query loaded it; otherwise only ImportFileId is set.
            if (entity.ImportFile != null)
            {
                dao.ImportFile = mapper.Map<FileResource>(entity.ImportFile);
            }
            return dao;
        }

        /// <summary>
        /// Converts row by row through MapEntity, so the JSON parsing and file mapping apply to
        /// each item, and the output keeps the input order.
        /// </summary>
        public override List<DataFileImport> MapEntityList(List<DataFileImportEF> entities)
        {
            var daoList = new List<DataFileImport>();
            foreach (var entity in entities)
            {
                daoList.Add(MapEntity(entity));
            }
            return daoList;
        }
    }
}
