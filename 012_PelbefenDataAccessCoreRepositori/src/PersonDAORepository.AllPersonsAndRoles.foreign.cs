using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Newtonsoft.Json.Linq;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.Users;
using Pelbefen.Web.DTO.CMDB;
using Pelbefen.Web.DTO.CMDB.Protocol;
using Pelbefen.Web.DTO.Core.Person;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Dynamic.Core;
using System.Threading.Tasks;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public partial class PersonDAORepository : CRUDDAORepository<Person, PersonEF>
    {
        /// <summary>
        /// The projection runs in the database and only Id, names and the first contact's e-mail
        /// are loaded; Deleted and LoginEnabled are fixed to false rather than read, so the DTO
        /// never reflects the stored flags. DTO construction happens after ToListAsync, in memory.
        /// </summary>
        public async Task<List<PersonProtocolDto>> AllExistingPersonsPretty() =>
            (await _context.Person.Select(x => new PersonEF() { Id = x.Id, FirstName = x.FirstName, LastName = x.LastName, EmailAddress = x.ContactRelation.Select(c => c.Contact.EmailAddress).FirstOrDefault(), Deleted = false, LoginEnabled = false }).ToListAsync()).Select(x => new PersonProtocolDto(x)).ToList();

        /// <summary>
        /// True if any user group linked to the person carries the role; false for an unknown
        /// person or one with no groups.
        /// </summary>
        public async Task<bool> CheckRolesAllocationForPerson(Guid personId, Guid roleId)
        {
            IQueryable<UserGroupEF> userGroups = _context.UserGroup.Where(userGroup => userGroup.AssetPeopleUserGroup.Any(x => x.PersonId == personId));
            return await userGroups.AnyAsync(userGroup => userGroup.RoleId == roleId);
        }
    }
}
