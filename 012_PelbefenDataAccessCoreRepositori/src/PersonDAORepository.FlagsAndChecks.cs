/*
 * Reads and changes flags on person records. Most setters run set-based ExecuteUpdateAsync
 * statements filtered by id or by flags, so they write straight to the database without loading
 * entities. Removing an attachment assignment instead loads one tracked relation and saves it. The
 * check methods are existence queries that return false both when no row matches and when the
 * matching row fails the condition.
 */
using LinqKit;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.DataAccess.Entities.Models.Roles;
using Pelbefen.Domain.Entities.Users;
using Pelbefen.Shared;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.Core.Person;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text.Json;
using System.Threading.Tasks;


namespace Pelbefen.DataAccess.Core.Repositories
{
    public partial class PersonDAORepository : CRUDDAORepository<Person, PersonEF>
    {
        /// <summary>
        /// Sets BusinessApprover to true only for persons who are neither service desk nor
        /// management agents; agents keep their current value, so after ResetBusinessApproverForAll
        /// they stay false.
        /// </summary>
        public async Task SetBusinessApproverForNoAgent()
        {
            await _context.Person.Where(x => !x.IsAgentServiceDesk && !x.IsAgentManagement).ExecuteUpdateAsync(x => x.SetProperty(p => p.BusinessApprover, true));
        }
        public async Task SetBusinessApprover(Guid personId, bool businessApprover)
        {
            await _context.Person.Where(x => x.Id == personId).ExecuteUpdateAsync(x => x.SetProperty(p => p.BusinessApprover, businessApprover));
        }
        public async Task SetLastLogin(Guid personId, DateTime? value)
        {
            await _context.Person.Where(x => x.Id == personId).ExecuteUpdateAsync(x => x.SetProperty(p => p.LastLoginDate, value));
        }
        public async Task SetSystemCode(Guid personId, Guid code)
        {
            await _context.Person.Where(x => x.Id == personId).ExecuteUpdateAsync(x => x.SetProperty(p => p.SystemCode, code));
        }
        /// <summary>
        /// Several persons can share one directory object id; all of them are disabled, and each
        /// gets the same UTC timestamp from this single update.
        /// </summary>
        public async Task MarkAsDisabledByDirectoryServiceObjectId(string objectId)
        {
            var personIds = await _context.Person
                .Where(x => x.DirectoryServiceObjectId == objectId)
                .Select(x => x.Id)
                .ToListAsync();

            // With no match there is nothing to update, so the second statement is skipped.
            if (!personIds.Any())
            {
                return;
            }

            // ExecuteUpdateAsync runs straight against the database, so tracked entities in this
            // context keep their old values and SaveChangesAsync is not needed.
            await _context.Person
                .Where(x => personIds.Contains(x.Id))
                .ExecuteUpdateAsync(x =>
                    x.SetProperty(p => p.Disabled, true)
                     .SetProperty(p => p.DisabledDate, DateTime.UtcNow));
        }
        /// <summary>
        /// Reverses the disabling for every person with this object id. DisabledDate is cleared
        /// with a typed null so that SetProperty binds to the nullable column type.
        /// </summary>
        public async Task UnMarkDisabledByDirectoryServiceObjectId(string objectId)
        {
            var personIds = await _context.Person
                .Where(x => x.DirectoryServiceObjectId == objectId)
                .Select(x => x.Id)
                .ToListAsync();

            if (!personIds.Any())
            {
                return;
            }

            await _context.Person
                .Where(x => personIds.Contains(x.Id))
                .ExecuteUpdateAsync(x =>
                    x.SetProperty(p => p.Disabled, false)
                     .SetProperty(p => p.DisabledDate, (DateTime?)null));
        }

        /// <summary>
        /// There is no filter, so this update touches every person row.
        /// </summary>
        public async Task ResetIsAgentForAll()
        {
            await _context.Person
                .ExecuteUpdateAsync(x =>
                    x.SetProperty(p => p.IsAgentManagement, false)
                     .SetProperty(p => p.IsAgentServiceDesk, false));
        }

        public async Task ResetBusinessApproverForAll()
        {
            await _context.Person
                .ExecuteUpdateAsync(x => x.SetProperty(p => p.BusinessApprover, false));
        }
        public async Task<int> ResetDisplayValueToDefault()
        {
            return await _context.Person
                .ExecuteUpdateAsync(x => x.SetProperty(p => p.DisplayValue, p => p.DisplayValue));
        }
        /// <summary>
        /// Only the first relation matching both ids is removed; any duplicates stay. The result is
        /// the SaveChangesAsync row count, or 0 when no relation exists.
        /// </summary>
        public async Task<int> RemoveAttachmentAssignment(Guid personId, Guid attachmentId)
        {
            var relation = await _context.PersonRelation
                .FirstOrDefaultAsync(x => x.PersonId == personId && x.FileAttachmentId == attachmentId);

            if (relation != null)
            {
                _context.PersonRelation.Remove(relation);
                return await _context.SaveChangesAsync();
            }

            return 0;
        }

        /// <summary>
        /// True only when the person exists and its Disabled flag differs from the requested value.
        /// For example, a person with Disabled false and a request of true gives true, while a
        /// request of false gives false.
        /// </summary>
        public async Task<bool> PersonChangeDisabled(Guid id, bool disabled)
        {
            return await _context.Person.AnyAsync(x => x.Id == id && x.Disabled != disabled);
        }

        public async Task<bool> CheckUserlogin(string login)
        {
            return await _context.Person.AnyAsync(x => x.UserLogins == login);
        }

        public async Task<bool> CheckUserByExternalKey(string externalKey)
        {
            return await GetEntityRepository().AnyAsync(x => x.ExternalKey == externalKey);
        }

        public async Task<bool> IsPresent(Guid id)
        {
            return await GetEntityRepository().AnyAsync(x => x.Id == id && x.Absent == false);
        }

        public async Task<bool> IsActive(Guid id)
        {
            return await GetEntityRepository().AnyAsync(x => x.Id == id && x.Disabled == false);
        }

        public async Task<bool> IsAgent(Guid id)
        {
            return await GetEntityRepository().AnyAsync(x => x.Id == id && x.IsAgentServiceDesk == true);
        }
        public async Task<Guid?> GetPersonIdByExternalKey(string externalKey)
        {
            // FirstOrDefaultAsync yields Guid.Empty when nothing matches, and that is turned into
            // null.
            Guid personId = await _context.Person.Where(x => x.ExternalKey == externalKey).Select(x => x.Id).FirstOrDefaultAsync();
            return personId != default ? personId : null;
        }
        public async Task<Guid?> GetPersonIdByIdentifyNumber(string identificationNumber)
        {
            // Upper-casing both sides makes the match case-insensitive. When several persons share
            // the number, FirstOrDefaultAsync has no ordering, so which id comes back is not
            // fixed.
            Guid personId = await _context.Person.Where(x => x.IdentificationNumber.ToUpper() == identificationNumber.ToUpper()).Select(x => x.Id).FirstOrDefaultAsync();
            return personId != default ? personId : null;
        }
        public Task<bool> ExistsActivePersonByIdentifyNumber(string identificationNumber)
        {
            // Unlike GetPersonIdByIdentifyNumber, this match also requires the person to be
            // neither removed (RemovedDate null) nor disabled.
            return _context.Person.AnyAsync(x => x.RemovedDate == null && x.Disabled == false && x.IdentificationNumber.ToUpper() == identificationNumber.ToUpper());
        }

        /// <summary>
        /// Only Disabled changes here; DisabledDate keeps its value, unlike the directory-object-id
        /// methods.
        /// </summary>
        public Task SetDisabledAsync(Guid id, bool disabled)
        {
            return GetEntityRepository()
                .Where(x => x.Id == id)
                .ExecuteUpdateAsync(y => y.SetProperty(x => x.Disabled, disabled));
        }

        /// <summary>
        /// Returns the id of each role that has at least one permission with this code. Because the
        /// query starts from Role, each role appears once, even if several of its permissions
        /// match.
        /// </summary>
        private async Task<List<Guid>> QueryRoleIdsWithPermission(int permissionCode)
        {
            return await _context.Role
                .Where(r => r.RolePermissions.Any(rp => rp.Permission.Code == permissionCode))
                .Select(r => r.Id)
                .ToListAsync();
        }
    }
}
