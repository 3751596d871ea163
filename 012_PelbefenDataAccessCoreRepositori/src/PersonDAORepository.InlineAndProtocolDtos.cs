/*
 * Reads persons from the database and shapes them into two kinds of DTOs: a paged grid list with
 * assigned roles, and a short list for the protocol editor. Each method opens its own short-lived
 * context from the shared options, so no tracked state is carried between calls.
 */
using LinqKit;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.Users;
using Pelbefen.Web.DTO.CMDB.Protocol;
using Pelbefen.Web.DTO.Core.Person;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;


namespace Pelbefen.DataAccess.Core.Repositories
{
    public partial class PersonDAORepository : CRUDDAORepository<Person, PersonEF>
    {
        /// <summary>
        /// Builds the projection as a query, checks that it has any rows, then hands it to GetPage
        /// for paging and optional total count.
        /// </summary>
        public async Task<DataAccessResult<PersonGridInlineDto>> GetPersonsAsInlineDtos(int page, int pageSize, bool withTotalCount)
        {
            var response = new DataAccessResult<PersonGridInlineDto>();
            try
            {
                using (var db = new PelbefenContext(dbContextOptionsConfig))
                {
                    // HasAccess is always false here, and each assigned role is flattened to its
                    // own id plus its role's id.
                    var query = db.Persons.AsQueryable().Select(p => new PersonGridInlineDto()
                    {
                        AdUserId = p.AdUserId,
                        EmployeeNumber = p.EmployeeNumber,
                        Id = p.Id,
                        UserName = p.UserName,

                        CreatedBy = p.CreatedBy,
                        CreatedDate = p.CreatedDate,
                        UpdatedDate = p.UpdatedDate,
                        UpdatedBy = p.UpdatedBy,
                        EndDate = p.EndDate,
                        StartDate = p.StartDate,

                        HasAccess = false,
                        AssignedRoles = p.AssignedRoles.Select(x => new AssignedRoleDto()
                        {
                            Id = x.Id,
                            RoleId = x.Role.Id
                        }).ToList()
                    });
                    // This existence check runs as its own database query before paging, so an
                    // empty table returns NotFound rather than an empty page.
                    if (!query.Any()) return response.CreateErrorResponse(Shared.APIResultCode.NotFound_NotFound);
                    response.WithSuccess(Shared.APIResultCode.OK_Query, await GetPage(query, page, pageSize, withTotalCount));
                }
            }
            catch (Exception e)
            {
                // Any failure, including one thrown inside GetPage, is returned as an internal
                // error carrying only the exception message.
                response.CreateInternalErrorResponse(e.Message);
            }
            return response;
        }

        /// <summary>
        /// Returns the first `top` persons by user name plus any selected persons, even those
        /// outside that top slice.
        /// </summary>
        public async Task<List<BasePersonProtocolDto>> GetProtocolPersonsDto(List<Guid> selectedPersonIds, int? top = 10)
        {
            using var db = new PelbefenContext(dbContextOptionsConfig);

            // A null `top` falls back to 10, so null and the default behave the same.
            var topPersonIds = await db.PersonEF
                                    .OrderBy(p => p.UserName) // Alfabetisk ordning
                                    .Take(top ?? 10)
                                    .Select(p => p.Id)
                                    .ToListAsync();

            // Filtering one table means a person who is both in the top slice and selected appears
            // once. The result is sorted descending, the reverse of the selection order.
            var query = db.PersonEF
                .Where(p =>
                    topPersonIds.Contains(p.Id) || selectedPersonIds.Contains(p.Id) 
                )
                .OrderByDescending(p => p.UserName)
                .Select(e => new BasePersonProtocolDto
                {
                    Id = e.Id,
                    UserName = e.UserName,
                    AdUserId = e.AdUserId,
                    ProfileImageUrl = e.ProfileImageUrl,
                    FirstName = e.FirstName,
                    LastName = e.LastName,
                    Initials = e.Initials,
                    IsSelectable = false,
                    ToggleProtocolEditor = false
                });

            // Unlike the grid method, exceptions are not caught here and reach the caller.
            return await query.ToListAsync();
        }
    }
}
