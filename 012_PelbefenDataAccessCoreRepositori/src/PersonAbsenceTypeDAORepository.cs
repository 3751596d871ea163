/*
 * Repository for absence types that gives the generic CRUD base its table, finds a type's id from
 * its system code, and can narrow the listing by access levels before handing the query and data
 * query to the base class.
 */
using AutoMapper;
using Microsoft.Data.SqlClient;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.AccessLevels.Levels;
using Pelbefen.Domain.Entities.PersonAbsences;
using Pelbefen.Domain.Specifications.DomainControllers;
using Pelbefen.Shared;
using Pelbefen.Utilities.DataQueries;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public class PersonAbsenceTypeDAORepository : CRUDDAORepository<PersonAbsenceType, PersonAbsenceTypeEF>
    {
        public PersonAbsenceTypeDAORepository(EntityContext context, IMapper mapper) : base(context, mapper)
        {
        }

        /// <summary>
        /// Supplies the table that the inherited operations work on.
        /// </summary>
        protected override DbSet<PersonAbsenceTypeEF> GetEntityRepository()
        {
            return this._context.PersonAbsenceType;
        }

        public async Task<Guid?> GetAbsenceTypeIdBySystemCode(PersonAbsenceTypeCode v)
        {
            // Both sides are cast to nullable int so the enum codes compare as integers in the
            // query; with no match FirstOrDefaultAsync yields Guid.Empty.
            Guid id = await _context.PersonAbsenceType.Where(x => (int?)x.SystemTypeCode == (int?)v).Select(x => x.Id).FirstOrDefaultAsync();
            // Guid.Empty becomes null, so callers get null when no type has the code.
            return id == default ? null : id;
        }

        public Task<DataAccessResult<PersonAbsenceType>> GetAllAsync(DataQuery dataQuery, List<AbsenceTypeDataAccessLevel> accessLevels = null)
        {
            var query = _context.PersonAbsenceType.AsQueryable();
            // A null list skips filtering entirely, while an empty list still applies the
            // specification.
            if (accessLevels != null)
            {
                query = query.Where(new AbsenceTypeAccessibleSpecification(accessLevels).ToExpression());
            }

            return base.GetAllAsync(query, dataQuery);
        }
    }
}
