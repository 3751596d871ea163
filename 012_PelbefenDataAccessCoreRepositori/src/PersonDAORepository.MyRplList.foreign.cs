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
    public partial class PersonDAORepository : CRUDDAORepository<Person, PersonEF>
    {

        public async Task<List<PersonProtocolDto>> GetMyRplListAsync(List<Guid> personIds, bool? ownEmails, string? language, int? top)
        {
            var selFirstTen = false;
            // With exactly two people and no top (null or zero), the result is capped at 10 and
            // returned without adding the shared entries.
            if ((top == null || top == 0) && 2 == personIds.Count())
            {
                selFirstTen = true;
                top = 10;
            }

            var query = this._builder.GetMyRplQuery(personIds, ownEmails, language, top);

            if (2 != personIds.Count() || selFirstTen)
                return await query.ToListAsync();

            var list = await query.ToListAsync();

            var personNr1 = list.Where(x => x.Person.Id == personIds.First()).Select(x => x.Person).FirstOrDefault();
            var personNr2 = list.Where(x => x.Person.Id == personIds.Skip(1).First()).Select(x => x.Person).FirstOrDefault();

            // The shared entries are added only when both people appear in the first result.
            if (personNr1.IsNotNull() && personNr2.IsNotNull())
            {
                var extendedClause = PredicateBuilder.New<ProtocolEF>(p => true);

                // A protocol counts only if each of the two people occurs exactly once in its
                // PersonProtocol rows.
                extendedClause = extendedClause.And(x =>
                        (x.PersonProtocol.Count(x1 => x1.PersonId == personNr1.Id) == 1 &&
                        x.PersonProtocol.Count(x1 => x1.PersonId == personNr2.Id) == 1)
                );
                // A null ownEmails is treated like true, so it selects incoming mail only.
                extendedClause = extendedClause.And(x => ownEmails == null || ownEmails == true? (x.MailIn == true) : (x.MailIn == false));

                var query1 = _context.Protocol.Where(extendedClause).OrderByDescending(x => x.CreatedOn).AsNoLock();
                query1 = top.IsNullOrZero() ? query1 : query1.Take(top.ToInt());

                var allPersonList = await _mapper.ProjectTo<PersonProtocolDto>(query1).ToListAsync();
                // Ordering before DistinctBy makes the copy with the newest ModifiedOn win when
                // both lists hold the same Id, and Clamp then caps the merged list to top.
                var extendedSet = list.Concat(allPersonList).OrderByDescending(x => x.ModifiedOn).DistinctBy(x => x.Id).Clamp(top); ;
                return extendedSet.ToList();
            }

            return await query.ToListAsync();
        }
    }
}
