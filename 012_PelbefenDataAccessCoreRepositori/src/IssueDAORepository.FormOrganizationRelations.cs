/*
 * Builds display rows for an issue's organizational-structure relations. One query loads each such
 * relation with the structure's full path name, its attribute id and order index, and a label in
 * the context's user language. The rows are then grouped into one DTO per label, attribute and
 * order index, with the structure names joined by commas.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.HelpDdesk;
using Microsoft.EntityFrameworkCore;
using Pelbefen.Shared;
using Pelbefen.DataAccess.Entities.Models.Translations;
using Pelbefen.Web.DTO.HelpDesk.Issue;
using LinqKit;

namespace Pelbefen.DataAccess.Core.Repositories;

public partial class IssueDAORepository: CRUDDAORepository<Issue, IssueEF>
{
    public async Task<List<IssueWidgetAttributeValueDto>> GetFormRelationsAsync(Guid issueId, List<FormAttributeOrderIndex> formAttributeOrderIndexes)
    {
        var rel = new List<IssueWidgetAttributeValueDto>();
        // When a relation has no attribute id, the label comes from the attribute definition
        // marked IssueOrganizationalStructure.
        var relationAsks = await _context.IssueRelation
            .Where(x=>x.IssueId == issueId && x.OrganizationalStructureId.HasValue)
            .Select(x=> new
            {
                Name = x.OrganizationalStructure.FullPathName,
                x.AttributeId,
                Label = x.AttributeId.HasValue ? _context.AttributeDefinition.Where(a=>a.Id == x.AttributeId).FirstOrDefault().Label.Entries.Where(z => z.LanguageCode == _context.UserLanguage).FirstOrDefault().Text :
                _context.AttributeDefinition.Where(x=>x.SystemAttributeCode == SystemAttributeCode.IssueOrganizationalStructure).FirstOrDefault().Label.Entries.Where(x => x.LanguageCode == _context.UserLanguage).FirstOrDefault().Text,
                x.Attribute.OrderIndex
            })
            .ToListAsync();
        if (relationAsks.Any())
        {
            // Several structures linked through the same attribute end up in one group, so they
            // become a single row.
            var relations = relationAsks.GroupBy(x => new { x.Label, x.AttributeId, x.OrderIndex }).ToList();


            foreach (var item in relations)
            {
                // A matching form entry supplies the order index through GetOrderIndex().
                // Otherwise the attribute's own index is offset by 9999, so 3 becomes 10002, and a
                // missing index stays null.
                rel.Add(new IssueWidgetAttributeValueDto
                {
                    Label = item.Key.Label,
                    OrderIndex = formAttributeOrderIndexes.FirstOrDefault(x => x.AttributeId == item.Key.AttributeId) is null ? item.Key.OrderIndex is null ? null : 9999 + item.Key.OrderIndex : formAttributeOrderIndexes.FirstOrDefault(x => x.AttributeId == item.Key.AttributeId).GetOrderIndex(),
                    Value = string.Join(", ", item.Select(x => x.Name).ToList())
                });
            }
        }
        // Returns an empty list when the issue has no structure relations.
        return rel;
    }
}
