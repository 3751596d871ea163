/*
 * Reads one numeric extended-attribute value of an issue in a single query, returning null when
 * the issue is missing, has no value for the attribute, or that value holds no number.
 */
using LinqKit;
using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Web.DTO;
using Pelbefen.Web.DTO.HelpDesk.Issue;
using System.Linq.Expressions;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Shared;
using System.Net.Mail;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public partial class IssueDAORepository : CRUDDAORepository<Issue, IssueEF>
    {


        public async Task<double?> GetAttributeValueAsync(Guid issueId, Guid attributeId)
        {
            // The inner FirstOrDefault runs inside the projection, so a missing attribute value
            // gives null instead of failing.
            return await GetEntityRepository()
                .Where(x => x.Id == issueId)
                .Select(x => x.AttributeValues.Where(x => x.DefinitionId == attributeId).Select(x => x.NumericValue).FirstOrDefault()) //Double?
                .FirstOrDefaultAsync();
        }
    }
}
