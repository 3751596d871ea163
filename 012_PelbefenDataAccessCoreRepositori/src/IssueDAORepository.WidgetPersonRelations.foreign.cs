using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Extensions;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.AccessLevels.Levels;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Shared;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.Common;
using Pelbefen.Web.DTO.HelpDesk.Issue;
using LinqKit;
using Pelbefen.Utilities;
using Pelbefen.Web.DTO;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Pelbefen.DataAccess.Core.Repositories;
public partial class IssueDAORepository : CRUDDAORepository<Issue, IssueEF>
{

    /// <summary>
    /// Builds one widget row per custom field that links a person to the ticket; an empty list
    /// comes back when no such link exists.
    /// </summary>
    private async Task<List<IssueWidgetAttributeValueDto>> GetIssueWidgetRelationDtoData(Guid issueId, List<FormAttributeOrderIndex> formAttributeOrderIndexes)
    {
        List<IssueWidgetAttributeValueDto> result = new List<IssueWidgetAttributeValueDto>();

        // Only direct person links on user-defined fields count; rows tied to a relation context
        // are left out. When a row has no attribute, the label comes from the IssuePersons system
        // definition in the user's language.
        var persons = await _context.IssueRelation
            .Where(x => x.IssueId == issueId && x.PersonId != null && x.IssueRelationContextId == null && x.Attribute.UserDefined)
            .Select(x => new
            {
                Name = x.Person.DisplayName,
                AttributeId = x.AttributeId,
                Label = x.AttributeId.HasValue ? _context.AttributeDefinition.FirstOrDefault(a => a.Id == x.AttributeId).Label.Entries.FirstOrDefault(z => z.LanguageCode == _context.UserLanguage).Text : _context.AttributeDefinition.FirstOrDefault(x => x.SystemAttributeCode == SystemAttributeCode.IssuePersons).Label.Entries.FirstOrDefault(x => x.LanguageCode == _context.UserLanguage).Text,
                OrderIndex = x.Attribute.OrderIndex
            }).ToListAsync();
        
        if (persons.Any())
        {
            // Rows share a group only when attribute, label and order all match, so a field yields
            // one comma-joined name list.
            var personsGrouped = persons.GroupBy(x => new { x.AttributeId, x.Label, x.OrderIndex });

            foreach (var g in personsGrouped)
            {
                // Fields absent from the form layout keep their own order plus 9999, placing them
                // after laid-out fields; order 3 becomes 10002.
                result.Add(new IssueWidgetAttributeValueDto()
                {
                    Label = g.Key.Label,
                    OrderIndex = formAttributeOrderIndexes.FirstOrDefault(z => z.Contains(g.Key.AttributeId)) == null ? g.Key.OrderIndex + 9999 : formAttributeOrderIndexes.First(z => z.Contains(g.Key.AttributeId)).GetOrderIndex(),
                    Value = string.Join(", ", g.Select(x => x.Name).ToList())
                });
            }
        }

        return result;
    }
}
