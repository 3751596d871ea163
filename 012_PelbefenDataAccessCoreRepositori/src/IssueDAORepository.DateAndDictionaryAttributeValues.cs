/*
 * Reads one issue's attribute values for a given attribute definition, either a date or the
 * dictionary value ids, each in a single database query.
 */
using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Shared;
using Pelbefen.Utilities;
using Pelbefen.Web.DTO.Common;
using Pelbefen.Web.DTO.HelpDesk.Issue;
using System.Data;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public partial class IssueDAORepository : CRUDDAORepository<Issue, IssueEF>
    {
        private async Task<DateTime?> GetDateAttribute(Guid issueId, Guid attributeId)
        {
            // Yields null when the issue is missing or has no matching value; with several
            // matches, the first is taken in no set order.
            return await GetEntityRepository().Where(x => x.Id == issueId).Select(x => x.AttributeValues.Where(x => x.DefinitionId == attributeId).Select(x => x.DateTimeValue).FirstOrDefault()).FirstOrDefaultAsync();
        }

        private async Task<List<Guid?>> GetListGuids(Guid issueId, Guid attributeId)
        {
            // Yields null rather than an empty list when the issue is missing; the list holds no
            // null ids despite its type.
            return await GetEntityRepository().Where(x => x.Id == issueId).Select(x => x.AttributeValues.Where(x => x.DefinitionId == attributeId && x.DictionaryValueId.HasValue).Select(x => x.DictionaryValueId).ToList()).FirstOrDefaultAsync();
        }
    }
}
