/*
 * Looks up person ids by email, login, name or login id, and reads single text fields of one
 * person or of its contact and organization rows. Each lookup is one query reduced to a scalar
 * with FirstOrDefaultAsync. The id lookups that select a Guid turn the default Guid.Empty into
 * null, so a missing person comes back as null. Attachments come back as file DTOs. The protocol
 * list comes from GetBasePersonListFilterAsync and is trimmed in memory. GetFirstPersonPhoneNumber
 * chains the mobile and stationary phone reads.
 */
using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Options;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.Users;
using Pelbefen.Web.DTO.CMDB.Protocol;
using Pelbefen.Web.DTO.Core.FileResource;
using Pelbefen.Web.DTO.Core.Person;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
namespace Pelbefen.DataAccess.Core.Repositories
{
    public partial class PersonDAORepository : CRUDDAORepository<Person, PersonEF>
    {
        public async Task<List<FileResourceDto>> GetPersonAttachments(Guid personId)
        {
            // Only relations that carry an attachment id are kept, so FileAttachmentId.Value in
            // the projection always has a value. A person without attachments yields an empty
            // list.
            return await _context.PersonRelation.Where(x => x.PersonId == personId && x.FileAttachmentId.HasValue)
                .Select(x => new FileResourceDto
                {
                    Id = x.FileAttachmentId.Value,
                    Name = x.FileAttachment.Name,
                    ContentType = x.FileAttachment.ContentType,
                    ContentLength = x.FileAttachment.ContentLength
                }).ToListAsync();
        }
        public async Task<Guid?> GetPersonIdByMail(string email)
        {
            // The stored address is lowercased inside the query as well, so the match ignores
            // case. Persons with RemovedDate set are skipped.
            email = email?.ToLower();
            var id = await _context.Person.Where(x => !x.RemovedDate.HasValue).Where(x => x.ContactRelation.Any(c => c.Contact.EmailAddress.ToLower() == email)).Select(x => x.Id).FirstOrDefaultAsync();
            // When no person matches, FirstOrDefaultAsync yields Guid.Empty, which is reported as
            // null.
            return id != Guid.Empty ? id : null;
        }
        public async Task<Guid?> GetPersonIdByMailIncludingProxyAddresses(string email)
        {
            email = email?.ToLower();
            var id = await _context.Person.Where(x => !x.RemovedDate.HasValue).Where(x => x.ContactRelation.Any(c =>
                c.Contact.EmailAddress.ToLower() == email ||
                (";" + c.Contact.ProxyEmailAddresses.ToLower() + ";").Contains("smtp:" + email + ";") ||
                ("\n" + c.Contact.ProxyEmailAddresses.ToLower() + "\n").Contains("\nsmtp:" + email + "\n")
            )).Select(x => x.Id).FirstOrDefaultAsync();
            return id != Guid.Empty ? id : null;
        }
        public async Task<Guid?> GetPersonIdByLogin(string login)
        {
            // The username must match exactly, with no domain filter. Unlike the email lookups,
            // removed persons are not excluded, and the query has no ordering, so any of several
            // matches may be returned.
            var id = await _context.Person.Where(x => x.UserIdentity.Any(y => y.UserLogin.Any(z => z.Username == login))).Select(x => x.Id).FirstOrDefaultAsync();
            return id != Guid.Empty ? id : null;
        }
        public async Task<Guid?> GetPersonIdByLogin(string login, string domainName)
        {
            // Logins without a domain controller are excluded. The domain name is compared
            // case-insensitively through ToUpper on both sides.
            var id = await _context.Person.Where(x => x.UserIdentity.Any(y => y.UserLogin.Any(z => z.Username == login && z.DomainControllerId.HasValue && z.DomainController.Name.ToUpper() == domainName.ToUpper()))).Select(x => x.Id).FirstOrDefaultAsync();
            return id != Guid.Empty ? id : null;
        }
        public async Task<Guid?> GetPersonIdByFirstLastName(string firstName, string lastName)
        {
            // Both names are compared case-insensitively. With namesakes, whichever row the
            // database returns first wins, because there is no ordering.
            var id = await _context.Person.Where(x => x.FirstName.ToUpper() == firstName.ToUpper() && x.LastName.ToUpper() == lastName.ToUpper()).Select(x => x.Id).FirstOrDefaultAsync();
            return id != Guid.Empty ? id : null;
        }
        public async Task<Guid?> GetPersonIdByLoginId(Guid loginId)
        {
            // Matches on the login row's own id rather than its username.
            var id = await _context.Person.Where(x => x.UserIdentity.Any(y => y.UserLogin.Any(z => z.Id == loginId))).Select(x => x.Id).FirstOrDefaultAsync();
            return id != Guid.Empty ? id : null;
        }
        public async Task<Guid?> GetPersonIdByIdentity(Guid? id)
        {
            // Goes from the login straight to its default identity's person. Unlike the lookups
            // above, no Guid.Empty-to-null mapping is applied.
            var personId = await _context.UserLogin.Where(x => x.Id == id).Select(x => x.DefaultUserIdentity.PersonId).FirstOrDefaultAsync();
            return personId;
        }
        public async Task<List<Guid>> GetPersonIdsByDepartmentAndJobTitleSearchPhrase(string department, string jobTitle)
        {
            // Department must match case-insensitively as a whole, while the job title is a
            // substring match. For example, "dev" matches "Senior Developer". There is no
            // Distinct, so a person with several matching organization rows appears several times.
            return await _context.OrganizationPerson.Where(x =>
                    x.PersonId.HasValue && !String.IsNullOrEmpty(x.Department) && !String.IsNullOrEmpty(x.JobTitle)
                    && x.Department.ToUpper() == department.ToUpper() && x.JobTitle.ToUpper().Contains(jobTitle.ToUpper()))
                .Select(x => x.PersonId.Value).ToListAsync();
        }
        public async Task<List<Guid>> GetPersonIdsInOUsAndJobTitleSearchPhrase(List<Guid> ous, string jobTitle)
        {
            // The list of organizational structure ids becomes a membership test in the query. An
            // empty list returns no ids.
            return await _context.OrganizationPerson.Where(x =>
                    x.PersonId.HasValue && x.OrganizationalStructureId.HasValue
                    && !String.IsNullOrEmpty(x.JobTitle)
                    && ous.Contains(x.OrganizationalStructureId.Value)
                    && x.JobTitle.ToUpper().Contains(jobTitle.ToUpper()))
                .Select(x => x.PersonId.Value).ToListAsync();
        }
        public async Task<String> GetPersonFirstName(Guid? personId)
        {
            return (await _context.Person.Where(x => x.Id == personId).Select(x => x.FirstName).FirstOrDefaultAsync());
        }
        public async Task<String> GetPersonLastName(Guid? personId)
        {
            return (await _context.Person.Where(x => x.Id == personId).Select(x => x.LastName).FirstOrDefaultAsync());
        }
        public async Task<String> GetPersonFullName(Guid? personId)
        {
            // First and last name are joined with one space inside the query, and null is returned
            // when no person has this id.
            return (await _context.Person.Where(x => x.Id == personId).Select(x => x.FirstName + " " + x.LastName).FirstOrDefaultAsync());
        }
        public async Task<String> GetPersonFullNameWithUserLogin(Guid? personId)
        {
            // The username comes from the first identity's first login, with no ordering on either
            // collection.
            return (await _context.Person.Where(x => x.Id == personId).Select(x => x.FirstName + " " + x.LastName + " (" + x.UserIdentity.FirstOrDefault().UserLogin.FirstOrDefault().Username + ")").FirstOrDefaultAsync());
        }
        public async Task<String> GetPersonDisplayValue(Guid? personId)
        {
            return (await _context.Person.Where(x => x.Id == personId).Select(x => x.DisplayValue).FirstOrDefaultAsync());
        }
        public async Task<String> GetPersonIdentificationNumber(Guid? personId)
        {
            return (await _context.Person.Where(x => x.Id == personId).Select(x => x.IdentificationNumber).FirstOrDefaultAsync());
        }
        public async Task<String> GetPersonFullNameByIdentity(Guid? id)
        {
            // Takes two round trips: first the login's default identity person id, then that
            // person's name.
            var personId = await _context.UserLogin.Where(x => x.Id == id).Select(x => x.DefaultUserIdentity.PersonId).FirstOrDefaultAsync();
            return (await _context.Person.Where(x => x.Id == personId).Select(x => x.FirstName + " " + x.LastName).FirstOrDefaultAsync());
        }
        public async Task<String> GetPersonDirectoryServiceDn(Guid personId)
        {
            return await _context.Person.Where(x => x.Id == personId).Select(x => x.DirectoryServiceDn).FirstOrDefaultAsync();
        }
        public async Task<String> GetPersonDirectoryServiceObjectId(Guid personId)
        {
            return await _context.Person.Where(x => x.Id == personId).Select(x => x.DirectoryServiceObjectId).FirstOrDefaultAsync();
        }
        public async Task<String> GetPersonFirstManagerFullName(Guid personId)
        {
            // The manager's name comes from the first organization row that has a manager. First
            // and last name are read through two separate subqueries with the same filter and no
            // ordering.
            return await _context.Person.Where(x => x.Id == personId).Select(x => x.OrganizationPerson.Where(o => o.ManagerId != null).FirstOrDefault().Manager.FirstName + " " + x.OrganizationPerson.Where(o => o.ManagerId != null).FirstOrDefault().Manager.LastName).FirstOrDefaultAsync();
        }
        public async Task<String> GetFirstPersonEmail(Guid personId)
        {
            // Ordering by CreatedDate returns the earliest contact's email. The mobile and
            // stationary phone reads below are not ordered.
            return (await _context.ContactRelation.Where(x => x.PersonId == personId).OrderBy(x => x.CreatedDate).Select(x => x.Contact.EmailAddress).FirstOrDefaultAsync());
        }

        public async Task<String> GetFirstPersonMobilePhone(Guid personId)
        {
            return (await _context.ContactRelation.Where(x => x.PersonId == personId).Select(x => x.Contact.MobilePhone).FirstOrDefaultAsync());
        }

        public async Task<String> GetFirstPersonStationaryPhone(Guid personId)
        {
            return (await _context.ContactRelation.Where(x => x.PersonId == personId).Select(x => x.Contact.StationaryPhone).FirstOrDefaultAsync());
        }

        public async Task<String> GetFirstPersonPhoneNumber(Guid personId)
        {
            // The mobile number is preferred. A null or empty mobile falls back to a second query
            // for the stationary phone.
            var result = await GetFirstPersonMobilePhone(personId);

            if (!String.IsNullOrEmpty(result))
                return result;

            return await GetFirstPersonStationaryPhone(personId);
        }

        public async Task<String> GetFirstPersonDepartment(Guid personId)
        {
            // Department, location, job title and company each come from the first organization
            // row returned, with no ordering.
            return (await _context.OrganizationPerson.Where(x => x.PersonId == personId).Select(x => x.Department).FirstOrDefaultAsync());
        }

        public async Task<String> GetFirstPersonLocation(Guid personId)
        {
            return (await _context.OrganizationPerson.Where(x => x.PersonId == personId).Select(x => x.Location).FirstOrDefaultAsync());
        }

        public async Task<String> GetFirstPersonJobTitle(Guid personId)
        {
            return (await _context.OrganizationPerson.Where(x => x.PersonId == personId).Select(x => x.JobTitle).FirstOrDefaultAsync());
        }

        public async Task<String> GetFirstPersonCompany(Guid personId)
        {
            return (await _context.OrganizationPerson.Where(x => x.PersonId == personId).Select(x => x.Company).FirstOrDefaultAsync());
        }
            /// <summary>
        /// Protocol rows of the given persons (the first top ones when top is given).
        /// </summary>
        public async Task<List<BasePersonProtocolDto>> GetBasePersonProtocolList(List<Guid> selectedPersonIds, int? top = null)
        {
            // The whole filtered list is loaded before top is applied in memory, so top = 0 gives
            // an empty list.
            var list = await GetBasePersonListFilterAsync(selectedPersonIds, null);
            return top.HasValue ? list.Take(top.Value).ToList() : list;
        }
}
}
