/*
 * Turns the location-structure links of one issue into widget rows, one row per attribute that
 * holds them. Each row puts a label in the user's language over the comma-joined full path names
 * of the linked structures. The row's order comes from the form's ordering, matched by label. When
 * the form has no entry with that label, the attribute's own order index is used with 9999 added.
 * The two overloads read and shape the data in the same way, and neither sorts the rows it
 * returns.
 */
using static LinqKit.Extensions;
using Microsoft.Data.SqlClient;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Shared;
using Pelbefen.Utilities;
using Pelbefen.Web.DTO.HelpDesk.Issue;
using System.Data;
using System.Linq.Dynamic.Core;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public partial class IssueDAORepository : CRUDDAORepository<Domain.Entities.HelpDdesk.Issue, IssueEF>
    {

        /// <summary>
        /// Builds the same rows as the two-argument overload. The only difference is that the label
        /// branch tests the related attribute's AttributeId instead of the relation's own.
        /// </summary>
        public async Task<List<IssueWidgetAttributeValueDto>> GetIssueWidgetAttributeValuesAsync(Guid issueId, List<LocationStructure> locationStructures, List<FormAttributeOrderIndex> formAttributeOrderIndexes)
        {
            var issueWidgetAttributeValues = new List<IssueWidgetAttributeValueDto>();

            // The label is resolved inside the query. When the test is false, every row gets the
            // label of the system location-structure attribute. When no entry exists in the user's
            // language, the label is null.
            var issueRelationStructures = await _context.IssueRelation
                .Where(x => x.IssueId == issueId && x.LocationStructureId.HasValue)
                .Select(x => new
                {
                    Name = x.LocationStructure.FullPathName,
                    AttributeId = x.AttributeId,
                    Label = x.Attribute.AttributeId.HasValue ? _context.AttributeDefinition.FirstOrDefault(a => a.Id == x.AttributeId).Label.Entries.FirstOrDefault(z => z.LanguageCode == _context.UserLanguage).Text : _context.AttributeDefinition
                                                                                                        .Where(x => x.SystemAttributeCode == SystemAttributeCode.IssueLocationStructure)
                                                                                                        .Select(a => a.Label.Entries.FirstOrDefault(x => x.LanguageCode == _context.UserLanguage).Text)
                                                                                                        .FirstOrDefault(),
                    OrderIndex = x.Attribute.OrderIndex
                })
                .ToListAsync();

            if (issueRelationStructures.Any())
            {
                // Structures linked under the same attribute fall into one group. For example,
                // "Site/Hall" and "Site/Yard" under one attribute with OrderIndex 2 give a single
                // row with Value "Site/Hall, Site/Yard".
                foreach (var data in issueRelationStructures.GroupBy(x => new { x.Label, x.AttributeId, x.OrderIndex }))
                {
                    // If the form list has no item named like the label, an attribute with
                    // OrderIndex 2 gets 10001. Otherwise the form item's GetOrderIndex() is used.
                    issueWidgetAttributeValues.Add(new IssueWidgetAttributeValueDto
                    {
                        Label = data.Key.Label,
                        OrderIndex = formAttributeOrderIndexes.FirstOrDefault(x => x.Name == data.Key.Label) == null ? 9999 + data.Key.OrderIndex : formAttributeOrderIndexes.FirstOrDefault(x => x.Name == data.Key.Label).GetOrderIndex(),
                        Value = string.Join(", ", data.Select(x => x.Name).ToList())
                    });
                }
            }

            // The query has no ordering, so the rows come in the order in which their groups first
            // appear in the database result.
            return issueWidgetAttributeValues;
        }


        /// <summary>
        /// Every relation counted here has LocationStructureId set. A relation with no AttributeId
        /// is shown under the label of the system location-structure attribute.
        /// </summary>
        public async Task<List<IssueWidgetAttributeValueDto>> GetIssueWidgetAttributeValuesAsync(Guid issueId, List<FormAttributeOrderIndex> formAttributeOrderIndexes)
        {
            var issueWidgetAttributeValues = new List<IssueWidgetAttributeValueDto>();

            // Only relations that point at a location structure are read. Other relation kinds
            // never appear in the widget.
            var issueRelationStructures = await _context.IssueRelation
                .Where(x => x.IssueId == issueId && x.LocationStructureId.HasValue)
                .Select(x => new
                {
                    Name = x.LocationStructure.FullPathName,
                    AttributeId = x.AttributeId,
                    Label = x.AttributeId.HasValue ? _context.AttributeDefinition.FirstOrDefault(a => a.Id == x.AttributeId).Label.Entries.FirstOrDefault(z => z.LanguageCode == _context.UserLanguage).Text : _context.AttributeDefinition
                                                                                                        .Where(x => x.SystemAttributeCode == SystemAttributeCode.IssueLocationStructure)
                                                                                                        .Select(a => a.Label.Entries.FirstOrDefault(x => x.LanguageCode == _context.UserLanguage).Text)
                                                                                                        .FirstOrDefault(),
                    OrderIndex = x.Attribute.OrderIndex
                })
                .ToListAsync();

            // When the issue has no location-structure links, the result is an empty list rather
            // than null.
            if (issueRelationStructures.Any())
            {
                // The grouping key includes the attribute id and order index as well as the label.
                // Two attributes with the same label therefore stay separate entries, and a form
                // lookup by label gives both the same form index.
                foreach (var data in issueRelationStructures.GroupBy(x => new { x.Label, x.AttributeId, x.OrderIndex }))
                {
                    // The form list is searched twice for the same label: once to test for a
                    // match, once to read its index. Labels that are missing in the user's
                    // language are null and only match a form item whose Name is also null.
                    issueWidgetAttributeValues.Add(new IssueWidgetAttributeValueDto
                    {
                        Label = data.Key.Label,
                        OrderIndex = formAttributeOrderIndexes.FirstOrDefault(x => x.Name == data.Key.Label) == null ? 9999 + data.Key.OrderIndex : formAttributeOrderIndexes.FirstOrDefault(x => x.Name == data.Key.Label).GetOrderIndex(),
                        Value = string.Join(", ", data.Select(x => x.Name).ToList())
                    });
                }
            }

            // The caller gets the rows unsorted. Any sorting by OrderIndex has to happen after
            // this returns.
            return issueWidgetAttributeValues;
        }
        }
    }
