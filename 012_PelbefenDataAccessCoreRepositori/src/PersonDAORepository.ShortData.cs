/*
 * Reads a short contact and organisational summary for one person as a single EF Core query that
 * projects straight into a DTO, without loading the full entity.
 */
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
        /// Returns null when no person has this id. Each field runs its own FirstOrDefault over the
        /// person's contact or organisation links, with no ordering. A person with several links
        /// may therefore get, for example, an email from one contact and a mobile from another.
        /// With no links, those fields keep their default values.
        /// </summary>
        public async Task<PersonShortDataDto> GetPersonShortData(Guid personId) =>
            await _context.Person.Where(x => x.Id == personId).Select(person => new PersonShortDataDto() { FirstName = person.FirstName, LastName = person.LastName, EmailAddress = person.ContactRelation.Select(x => x.Contact.EmailAddress).FirstOrDefault(), MobilePhone = person.ContactRelation.Select(x => x.Contact.MobilePhone).FirstOrDefault(), StationaryPhone = person.ContactRelation.Select(x => x.Contact.StationaryPhone).FirstOrDefault(), JobTitle = person.OrganizationPerson.Select(x => x.JobTitle).FirstOrDefault(), Department = person.OrganizationPerson.Select(x => x.Department).FirstOrDefault(), OrganizationalStructure = person.OrganizationPerson.Select(x => x.OrganizationalStructure.FullPathName).FirstOrDefault(), LocationStructure = person.OrganizationPerson.Select(x => x.LocationStructure.FullPathName).FirstOrDefault() }).FirstOrDefaultAsync();
    }
}
