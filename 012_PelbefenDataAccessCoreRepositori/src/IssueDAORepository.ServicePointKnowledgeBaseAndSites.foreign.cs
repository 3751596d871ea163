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
        public async Task<string> GetAttributeValueForReciperServicePointAsync(Guid issueId, Guid attributeId)
        {
            var recipientServicePoint = await _context.AttributeValues.Where(av => 
                av.DefinitionId == attributeId &&
                av.IssueId == issueId &&
                av.ServicePointId != null)
                .Select(av => new
                {
                    RecSPOrgId = av.ServicePoint != null ? av.ServicePoint.OrganizationId : null,
                    RecSPEmail = av.ServicePoint != null ? av.ServicePoint.Email : null,
                    RecSPRepById = av.ServicePoint != null ? av.ServicePoint.ResponsibleById : null
                })
               .FirstOrDefaultAsync();

            // Callers get this message text in place of an address, so the result is not always a
            // valid e-mail.
            if (recipientServicePoint == null)
            {
                return "No responsible user or email found for this issue";
            }

            var orgEmail = (await _context.Organizations.Where(e => e.Id == recipientServicePoint.RecSPOrgId).FirstOrDefaultAsync())?.Email;
            var repEmail = (await _context.OrganizationReps.Where(e => e.Id == recipientServicePoint.RecSPRepById).FirstOrDefaultAsync())?.Email;
            
            string emailReciever = string.Empty;
            // The service point's own e-mail takes priority, then its organization's e-mail, then
            // its responsible rep's e-mail. A null organization or rep e-mail is returned as null
            // rather than the message.
            if (recipientServicePoint.RecSPEmail !=null) {
                emailReciever = recipientServicePoint.RecSPEmail;
                }
            else if (recipientServicePoint.RecSPOrgId != null)
            {
                emailReciever = orgEmail;
            }
            else if (recipientServicePoint.RecSPRepById != null)
            {
                emailReciever = repEmail;
            }
            else
            {
                emailReciever = "No responsible user or email found for this issue";
            }
            return emailReciever;
        }

        public async Task<IssueWidgetAttributeValueDto?> GetKnowledgeBasePostAsync(Guid issueId, List<FormAttributeOrderIndex> formAttributeOrderIndexes)
        {
            var attr = await _context.AttributeDefinition
                .Where(x => x.SystemAttributeCode == SystemAttributeCode.IssueKnowledgeBasePost)
                .Select(x => new { x.Id, Label = x.Label.Entries.FirstOrDefault(e => e.LanguageCode == _context.UserLanguage).Text, x.OrderIndex })
                .FirstOrDefaultAsync();

            var relations = await _context.IssueRelation
                .Where(x => x.IssueId == issueId)
                .Where(x => x.KnowledgeBasePostId.HasValue)
                .Select(x => x.KnowledgeBasePost.Title.Entries.FirstOrDefault(e => e.LanguageCode == _context.UserLanguage).Text)
                .ToListAsync();

            // Returns null when the issue has no linked posts, so no empty widget entry is built.
            // Posts whose title has no entry in the user's language give a null text, which
            // string.Join writes as an empty item.
            return relations.Any() ? new IssueWidgetAttributeValueDto
            {
                Label = attr.Label,
                Value = string.Join("; ", relations),
                OrderIndex = formAttributeOrderIndexes.FirstOrDefault(fao => fao.Id == attr.Id)?.GetOrderIndex() ?? (9999 + attr.OrderIndex)
            } : null;
        }

        public async Task<List<IssueWidgetAttributeValueDto>> GetRelatedSitesAsync(Guid issueId, List<FormAttributeOrderIndex> formAttributeOrderIndexes)
        {
            var relations = await _context.IssueRelation.Where(x => x.IssueId == issueId && x.SiteId != null)
                .Select(r => new
                {
                    SiteLabel = r.Site.Designation.Entries.FirstOrDefault(x => x.LanguageCode == (int)_context.UserLanguage).Text,
                    SiteId = r.SiteId,
                    SiteType = r.Site.Type.Description.Entries.FirstOrDefault(x => x.LanguageCode == (int)_context.UserLanguage).Text,
                    OrderIndex = r.Site.Type.OrderIndex,
                })
                .ToListAsync();

            // Sites are grouped by the pair of type description and type order index, so two types
            // sharing a description but not an order index stay separate entries. Each group
            // becomes one entry with its site labels joined by "; ".
            return relations
                .GroupBy(r => new { r.SiteType, r.OrderIndex })
                .Select(g => g.ToList())
                .Select(list => new IssueWidgetAttributeValueDto
            {
                Label = list is not null && list.Select(r => r.SiteType).FirstOrDefault() is not null and { Length: > 0 } siteType ? siteType : "Platser",
                Value = string.Join("; ", list.Select(r => r.SiteLabel)),
                OrderIndex = formAttributeOrderIndexes.FirstOrDefault(fao => fao.Id == list.Select(s => s.SiteId).FirstOrDefault())?.GetOrderIndex() ?? (9999 + list.Select(r => r.OrderIndex).FirstOrDefault())
            }).ToList();
        }
    }
}
