/*
 * Finds the person who owns a given user identity and returns that person's key, or null when no
 * person matches.
 */
using AutoMapper;
using LinqKit;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.Users;
using Pelbefen.Web.DTO.CMDB.Protocol;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;

namespace Pelbefen.DataAccess.Core.Repositories
{
    /// <summary>
    /// Repository responsible for data-access operations related to users.
    /// </summary>
    public partial class PersonDAORepository : CRUDDAORepository<Person, PersonEF>
    {
        public async Task<Guid?> GetIdWithEFAsync(Guid? id)
        {
            // With no match, FirstOrDefaultAsync on this Guid projection yields Guid.Empty; since
            // there is no OrderBy, which match is taken when several exist is not defined.
            var idAssigned = await this._context.Person.Where(x => x.UserIdentity.Any(u => u.Id == id)).Select(x => x.Id).FirstOrDefaultAsync();
            // Turns that Guid.Empty into null, so callers see "not found" as null.
            return idAssigned == Guid.Empty ? null : idAssigned;
        }
    }
}
