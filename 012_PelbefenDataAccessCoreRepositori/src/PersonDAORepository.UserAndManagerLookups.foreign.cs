using AutoMapper;
using LinqKit;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.Users;
using Pelbefen.Utilities;
using Pelbefen.Web.DTO.CMDB.Protocol;
using System;
using System.Collections.Generic;
using System.Linq.Dynamic.Core;
using System.Threading.Tasks;
using System.Linq;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public partial class PersonDAORepository : CRUDDAORepository<Person, PersonEF>
    {
        public async Task<Person?> GetPersonByUserIdAsync(Guid id)
        {
            // Matches a person through the Id of one of their OrganizationPerson rows and returns
            // the first result, or null.
            var entity = (await GetRangeAsync(GetEntityRepository().Where(x => x.OrganizationPerson.Any(x => x.Id == id)), new Utilities.DataQueries.DataQuery())).Data.FirstOrDefault();
            return entity;
        }

        /// <summary>
        /// Gives one row per person who can view protocols in the same DralaDexId as personId,
        /// plus rows from their protocols with the given profile. A person with no protocols keeps
        /// the placeholder row with an empty ProtocolType and date 1900-01-01.
        /// </summary>
        public async Task<List<BasePersonProtocolDto>> GetBasePersonProtocolsAsync(Guid? personId, int? profile)
        {
            // UNION drops duplicate rows. The MAX window runs over each representative's
            // protocols, so each type row carries the representative's latest ExecutedAt across
            // all types, not the latest for that type.
            var query = $"""
                        SELECT Id representativePersonId, '' ProtocolType , '1900-01-01' lastProtocolByDate FROM [Person] p1
                        WHERE CanViewProtocol = 1 AND DralaDexId = (SELECT DralaDexId FROM Person WHERE Id = '{personId}')
                        UNION
                        SELECT DISTINCT
                        		Representative_PersonId,
                        		pr.ProtocolType,
                        		MAX(ExecutedAt) OVER (PARTITION BY Representative_PersonId) AS LastProtocolByDate
                        FROM [Protocol] pr
                        LEFT JOIN [ProtocolType] pt ON pt.Id = pr.ProtocolType 
                        WHERE profile = {profile}
                         AND Representative_PersonId IN (SELECT Id FROM [Person] WHERE CanViewProtocol = 1 AND DralaDexId = (SELECT DralaDexId FROM Person WHERE Id = '{personId}'))
                         AND pt.IsDeleted = 0
                        """;


            var queryResult = await _kendoGrid.GetData<BasePersonProtocolDto>(query);
            // A count of zero yields an empty list, so callers never receive null.
            return queryResult.Count > 0 ? queryResult.Data!.ToList() : [];
        }

        /// <summary>
        /// Returns the OrganizationPerson Id of that organisation's boss, not a person Id.
        /// </summary>
        public async Task<Guid?> GetOrganizationPersonIdByManagerAsync(Guid? id)
        {
            var organizationId = await _context.Person
                .Where(x => x.UserIdentity.Any(x => x.Id == id))
                .Select(x => x.OrganizationPerson.Select(o => (Guid?)o.OrganizationId).FirstOrDefault())
                .FirstOrDefaultAsync();

            // The organisation is the first OrganizationPerson of the user's person. When no
            // person matches, organizationId is null, the filter matches nothing and the result is
            // null.
            var manager = await _context.OrganizationPerson
                .Where(x => x.OrganizationId == organizationId && x.IsBoss == true && x.ManagerId.HasValue)
                .FirstOrDefaultAsync();

            return manager?.Id;
        }
        }
    }
