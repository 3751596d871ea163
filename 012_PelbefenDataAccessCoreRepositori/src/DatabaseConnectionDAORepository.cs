/*
 * Handles database connection records. Reads bypass the base mapping and project rows straight
 * into DatabaseConnection objects or list DTOs inside the query. Reads that take access levels
 * filter through DatabaseConnectionAccessibleSpecification, whose expression is translated into
 * the SQL. Writes take a manipulation DTO and assign fields by hand. They encrypt a supplied
 * password with SecretCryptography and save immediately.
 */
using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Newtonsoft.Json;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.AccessLevels.Levels;
using Pelbefen.Domain.Entities.DataSources;
using Pelbefen.Web.DTO.Settings.DatabaseConnection;
using Pelbefen.Domain.Specifications.DatabaseConnections;
using Pelbefen.Utilities.DataQueries;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public class DatabaseConnectionDAORepository : CRUDDAORepository<DatabaseConnection, DatabaseConnectionEF>
    {
        public DatabaseConnectionDAORepository(EntityContext context, IMapper mapper)
            : base(context, mapper) { }

        protected override DbSet<DatabaseConnectionEF> GetEntityRepository()
        {
            return _context.DatabaseConnection;
        }

        /// <summary>
        /// Returns a result wrapping a list that holds the rows whose Id equals id, and is empty
        /// when none match. The projection reads only the listed columns, so fields such as
        /// DralaDexId are left unset on the returned object.
        /// </summary>
        public override async Task<DataAccessResult<DatabaseConnection>> GetAsync(Guid id)
        {
            return new DataAccessResult<DatabaseConnection>(
                await _context.DatabaseConnection.Where(x => x.Id == id)
                .Select(x =>
                new DatabaseConnection
                {
                    Id = x.Id,
                    Name = x.Name,
                    DatabaseEngine = x.DatabaseEngine,
                    Server = x.Server,
                    DatabaseName = x.DatabaseName,
                    ServiceName = x.ServiceName,
                    SID = x.SID,
                    UserName = x.UserName,
                    Password = x.Password,
                    DBAPrivilege = x.DBAPrivilege,
                    ADAuthorization = x.ADAuthorization
                }).ToListAsync());
        }

        /// <summary>
        /// Applies no filter of its own. Password carries the stored text as-is, which this class's
        /// add and edit paths write in encrypted form, and nothing here decrypts it.
        /// </summary>
        public override async Task<DataAccessResult<DatabaseConnection>> GetAllAsync()
        {
            return new DataAccessResult<DatabaseConnection>(
                await _context.DatabaseConnection
                .Select(x =>
                    new DatabaseConnection
                    {
                        Id = x.Id,
                        Name = x.Name,
                        DatabaseEngine = x.DatabaseEngine,
                        Server = x.Server,
                        DatabaseName = x.DatabaseName,
                        ServiceName = x.ServiceName,
                        SID = x.SID,
                        UserName = x.UserName,
                        Password = x.Password,
                        DBAPrivilege = x.DBAPrivilege,
                        ADAuthorization = x.ADAuthorization
                    })
                .ToListAsync());
        }

        /// <summary>
        /// Returns all database connections visible to the given user based on their access levels.
        /// </summary>
        public async Task<DataAccessResult<DatabaseConnection>> GetAllAsync(List<DatabaseConnectionDataAccessLevel> accessLevels)
        {
            // The specification builds an expression from the access levels. Passing it to Where
            // keeps the check inside the database query rather than filtering in memory.
            var spec = new DatabaseConnectionAccessibleSpecification(accessLevels);
            var query = GetEntityRepository()
                .Where(spec.ToExpression())
                .Select(x => new DatabaseConnection
                {
                    Id = x.Id,
                    Name = x.Name,
                    DatabaseEngine = x.DatabaseEngine,
                    Server = x.Server,
                    DatabaseName = x.DatabaseName,
                    ServiceName = x.ServiceName,
                    SID = x.SID,
                    UserName = x.UserName,
                    Password = x.Password,
                    DBAPrivilege = x.DBAPrivilege,
                    ADAuthorization = x.ADAuthorization
                });

            return new DataAccessResult<DatabaseConnection>(await query.ToListAsync());
        }

        /// <summary>
        /// Returns the minimal list representation (Id + Name) for all connections visible to the given user.
        /// </summary>
        public async Task<DataAccessResult<DatabaseConnectionListDto>> GetAllForListAsync(
            DataQuery dataQuery,
            List<DatabaseConnectionDataAccessLevel> accessLevels)
        {
            IQueryable<DatabaseConnectionEF> queryable = GetEntityRepository();
            // The same filtered queryable feeds both the projection and the count, so the two
            // database round trips apply the same conditions.
            queryable = queryable.Where(new DatabaseConnectionAccessibleSpecification(accessLevels).ToExpression());
            var data = await queryable.Select(x => new DatabaseConnectionListDto
            {
                Id = x.Id,
                Name = x.Name
            }).ToListAsync();
            var _result = new DataAccessResult<DatabaseConnectionListDto>(data);
            // The count is a second query over the same unpaged filter. It equals the number of
            // rows fetched unless data changes between the two calls.
            _result.SetTotalCount(await queryable.CountAsync());
            return _result;
        }

        /// <summary>
        /// Creates a new connection under the current context's DralaDexId and returns the
        /// generated id.
        /// </summary>
        public async Task<Guid> AddAsync(DatabaseConnectionToManipulationDto dto)
        {
            var entity = new DatabaseConnectionEF();
            // The id is generated on the client, so it can be returned without reading it back
            // after the insert.
            entity.Id = Guid.NewGuid();
            // The owning DralaDexId is taken from the context; the DTO has no field that sets
            // ownership.
            entity.DralaDexId = _context.DralaDexId;
            entity.Name = dto.Name;
            entity.DatabaseEngine = dto.DatabaseEngine;
            entity.Server = dto.Server;
            entity.DatabaseName = dto.DatabaseName;
            entity.ServiceName = dto.ServiceName;
            entity.SID = dto.SID;
            entity.UserName = dto.UserName;
            entity.ADAuthorization = dto.ADAuthorization;
            // A null or empty password leaves Password unset, so a connection can be saved without
            // one.
            if(!string.IsNullOrEmpty(dto.Password))
                entity.Password = Pelbefen.Shared.Cryptography.SecretCryptography.Encrypt(dto.Password);
            entity.DBAPrivilege = dto.DBAPrivilege;
            await _context.DatabaseConnection.AddAsync(entity);
            // Saving here commits this insert at once, together with any other changes already
            // tracked by the same context.
            await _context.SaveChangesAsync();
            return entity.Id;
        }

        public async Task EditAsync(DatabaseConnectionToManipulationDto dto, Guid id)
        {
            // FindAsync returns a tracked entity, so SaveChangesAsync detects and writes the
            // assignments below without an explicit update call.
            var entity = await _context.DatabaseConnection.FindAsync(id);
            entity.Name = dto.Name;
            entity.DatabaseEngine = dto.DatabaseEngine;
            entity.Server = dto.Server;
            entity.DatabaseName = dto.DatabaseName;
            entity.ServiceName = dto.ServiceName;
            entity.SID = dto.SID;
            entity.UserName = dto.UserName;
            entity.ADAuthorization = dto.ADAuthorization;
            // A non-empty new password replaces the stored one in encrypted form. An empty value
            // keeps the existing secret but passes it through Reprotect. When both are empty,
            // Password stays as it was.
            if (!string.IsNullOrEmpty(dto.Password))
                entity.Password = Pelbefen.Shared.Cryptography.SecretCryptography.Encrypt(dto.Password);
            else if (!string.IsNullOrEmpty(entity.Password)){
                entity.Password = Pelbefen.Shared.Cryptography.SecretCryptography.Reprotect(entity.Password);
            }
            entity.DBAPrivilege = dto.DBAPrivilege;
            await _context.SaveChangesAsync();
        }
    }
}
