/*
 * Reads the protocol history rows of a set of people from PersonProtocol and maps them to
 * PersonProtocolDto items. The filter, a RecordedDate sort and the optional Top go into one
 * DataQuery for GetListResultQueryAsync, and the bound result is then mapped.
 */
#region | Imports |

using Kendo.Mvc.UI;
using LinqKit;
using Pelbefen.Domain.Entities.Users;
using Kendo.Mvc.Extensions;

using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.Common;
using Microsoft.EntityFrameworkCore;
using Pelbefen.Domain.Entities.Roles;
using Pelbefen.Shared;
using Pelbefen.Domain.Entities.CMDB;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.DataAccess.Core.Extensions;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Utilities.Extensions;
using Pelbefen.Web.DTO.CMDB.Person.Queries;
using System.ComponentModel;
using System.Linq.Expressions;
using Pelbefen.Web.DTO.CMDB.Protocol;
using System.Linq.Dynamic.Core;

#endregion

namespace Pelbefen.DataAccess.Core.Repositories
{
    public partial class PersonDAORepository : CRUDDAORepository<Domain.Entities.Users.Person, DataAccess.Entities.Models.PersonEF>
    {

        /// <summary>
        /// Sorting is across all given people together, not per person, so top limits the total
        /// number of entries.
        /// </summary>
        public async Task<List<PersonProtocolDto>> GetPersonProtocolList(List<Guid> personIds, int? top = default)
        {
            var queryResult = new QueryResult<PersonProtocol>();

            // With no ids the query is skipped and the empty result maps to an empty list.
            if (personIds.IsNotEmpty())
            {
                // Contains becomes an IN filter on PersonId, so a repeated id does not repeat
                // rows.
                var sql = _context.PersonProtocol.Where(x => personIds.Contains(x.PersonId));
                // History entries are sorted newest first by recorded date. When top is null, all
                // entries are returned.
                queryResult = await GetListResultQueryAsync(sql, new DataQuery { Sort = [new SortDescriptor { Member = nameof(PersonProtocol.RecordedDate), SortDirection = ListSortDirection.Descending }], Top = top });
            }


            // BindResult and the mapping also run when no query was made.
            return mapper.Map<List<PersonProtocolDto>>(queryResult.BindResult());


        }
    }
}
