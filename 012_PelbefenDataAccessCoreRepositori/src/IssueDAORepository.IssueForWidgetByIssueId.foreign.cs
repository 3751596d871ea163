/*
 * Builds one issue's widget panel from several database queries that all run on the shared
 * _context in sequence. Plain and reservation attribute values are formatted to display strings,
 * then re-ordered and given conditions from the issue's form layout, then collapsed to one entry
 * per attribute name. Configuration items and assets linked through IssueRelation are then folded
 * into that list under matching labels. Location, organisational, person, knowledge-article and
 * external-key entries from helper methods are appended last. The form layout is loaded once and
 * every ordering step reads it, so it must be fetched before any entry gets its final order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Newtonsoft.Json;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Shared;
using Pelbefen.Domain.Entities.GeoLocation;
using Pelbefen.Web.DTO.HelpDesk.Issue;
using Domain = Pelbefen.Domain.Entities;
using LinqKit;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.DataAccess.Entities.Models.Translations;
using Pelbefen.Domain.Entities.Forms;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public partial class IssueDAORepository : CRUDDAORepository<Issue, IssueEF>
    {
        /// <summary>
        /// Builds the widget panel for one issue: formatted attribute values, open state, then
        /// related configuration items, assets, locations, organisations, persons, knowledge
        /// article and external key. Entries found on the form take its order; everything else is
        /// pushed past formDefinitionMaxOrderIndex so it sorts after them. isAgent null is treated
        /// as false.
        /// </summary>
        public async Task<DataAccessResult<IssueWidgetAttributeDto>> GetIssueForWidgetByIssueIdAsync(Guid issueId, bool? isAgent = null)
        {
            // The result is filled step by step. Id comes straight from the argument, so it is set
            // even when no issue with that id exists.
            var restult = new IssueWidgetAttributeDto();
            restult.Id = issueId;

            // System attributes are hidden from the panel except these two; attributes without a
            // system code are always included.
            var allowedAttributesWithSystemCode = new List<Guid> { SystemAttributeCode.IssueAccessPermissionsType, SystemAttributeCode.IssueDepartment };

            // The query is built here but only runs when awaited below, and all value formatting
            // happens inside its projection. For dates, ControlType 2 keeps only the date part, 3
            // keeps only hours and minutes, and any other control shows both. Numbers use the
            // round-trip "R" format. A decimal gets the definition's currency after a space when
            // one is set, so 12.50 with currency EUR reads "12.50 EUR". OrderIndex prefers the
            // definition's index over the value's own. Types not listed here yield an empty
            // string.
            var dto = _context.IssueAttributeValue.AsNoTracking()
                .Where(x => x.ParentId == issueId && (x.Definition.SystemAttributeCode == null || allowedAttributesWithSystemCode.Contains(x.Definition.SystemAttributeCode.Value)))
                .OrderBy(x => x.OrderIndex)
                .ThenBy(x => x.Definition.Label.Entries.FirstOrDefault(l => l.LanguageCode == _context.UserLanguage).Text)
                .Select(x => new AttributeValues_()
                {
                    DefinitionId = (Guid?)x.DefinitionId,
                    AttributeName = x.Definition.Name,
                    Label = x.Definition.Label.Entries.FirstOrDefault(l => l.LanguageCode == (int)_context.UserLanguage).Text,
                    Value = x.DataType == AttributeDataType.Bool ? x.BitValue.GetValueOrDefault().ToString()
                : x.DataType == AttributeDataType.DateTime && x.DateTimeValue.HasValue ? (x.Definition.ControlType == 2 ? x.DateTimeValue.GetValueOrDefault().ToString("yyyy-MM-dd") : (x.Definition.ControlType == 3 ? x.DateTimeValue.GetValueOrDefault().ToString("HH:mm") : x.DateTimeValue.GetValueOrDefault().ToString("yyyy-MM-dd HH:mm")))
                : x.DataType == AttributeDataType.Dictionary ? (x.DictionaryValue.FullPathValue ?? x.DictionaryValue.Value)
                : x.DataType == AttributeDataType.DictionaryText ? (x.Definition.DictionaryDefinition.Values.Where(dv => dv.Value == x.StringValue).Select(dv => dv.FullPathValue).FirstOrDefault() ?? x.StringValue)
                : x.DataType == AttributeDataType.Number ? x.NumericValue.Value.ToString("R")
                : x.DataType == AttributeDataType.Decimal ? x.DecimalValue.ToString() + (x.Definition.Currency != null && x.Definition.Currency != "" ? " " + x.Definition.Currency : "")
                : x.DataType == AttributeDataType.Text ? x.StringValue
                : "",
                    ValueDisplayTemplate = x.Definition.ValueDisplayTemplate,
                    OrderIndex = x.Definition.OrderIndex != null ? x.Definition.OrderIndex : x.OrderIndex,

                    DataType = x.Definition.DataType
                })
                .ToListAsync();

            // Awaiting runs the query. Everything after this works in memory on the returned list,
            // which is why reservation attributes can be appended to it.
            var retrievedIssueValues = await dto;
            // Reservation attributes are merged in before ordering and grouping, so they take the
            // same form order and de-duplication rules.
            retrievedIssueValues.AddRange(await GetIssueReservationAttributes(issueId));

            // A null or false isAgent both pass false here. The returned list of form entries is
            // reused by every ordering step below, including the helper calls at the end.
            var retrievedFormOrders = await GetIssueFormAttributesOrderAndUserConditions(issueId, isAgent.HasValue && isAgent.Value);

            // Offset added to non-form order indexes so they sort after form-ordered entries. This
            // only holds while form order indexes stay below 99999.
            var formDefinitionMaxOrderIndex = 99999;
            // The loop rewrites each entry's OrderIndex in place. A form-listed attribute gets its
            // form position, and any other attribute gets the offset order. The loop must run
            // before grouping, because grouping copies the first entry's OrderIndex and
            // Conditions.
            foreach (var retrievedIssueValue in retrievedIssueValues)
            {
                // Entries are matched to the form by DefinitionId. If the form lists one attribute
                // more than once, the first match supplies both the order and the conditions.
                var formOrderIndex = retrievedFormOrders.FirstOrDefault(x => x.AttributeId == retrievedIssueValue.DefinitionId);
                // The offset sum is worked out for every entry but is used only when the form has
                // no match.
                var orderIndexOffset = formDefinitionMaxOrderIndex + retrievedIssueValue.OrderIndex;
                // Example: an attribute absent from the form with OrderIndex 5 gets 99999 + 5 =
                // 100004 and lands after every form-ordered entry. If OrderIndex is null the sum
                // is null too, so such entries carry no order.
                retrievedIssueValue.OrderIndex = (formOrderIndex != null ? formOrderIndex.GetOrderIndex() :  orderIndexOffset); 
                // Entries that are not on the form keep the Conditions set by the projection,
                // which sets none.
                if (formOrderIndex != null)
                {
                    // Conditions are copied by reference from the form entry to the panel entry,
                    // so form entries and panel entries share the same conditions object.
                    retrievedIssueValue.Conditions = formOrderIndex.Conditions;
                }
            }
            // Values are grouped by AttributeName, so only the first value of each name survives.
            // A single non-table value uses its value as the label; multi-valued and table
            // attributes keep the definition label.
            var additionalAttributes = retrievedIssueValues
                .GroupBy(x => new { x.AttributeName })
                .Select(x => new
                {
                    AttributeName = x.Key.AttributeName,
                    Label = (x.Count() > 1 || x.First().DataType == AttributeDataType.Table) ? x.First().Label : x.Select(y => y.Value).FirstOrDefault(),
                    Value = x.Select(y => y.Value).FirstOrDefault(),
                    ValueDisplayTemplate = x.First().ValueDisplayTemplate,
                    OrderIndex = x.First().OrderIndex,
                    DataType = x.First().DataType,
                    DefinitionId = x.First().DefinitionId,
                    Conditions = x.First().Conditions
                });

            // True only when the issue exists and has no ClosedDate; a missing issue reads as
            // closed.
            restult.IsActive = await _context.Issue
                .AnyAsync(x => x.Id == issueId && x.ClosedDate == null);

            // A ValueDisplayTemplate is used as a composite format string: {0} is the value and
            // {1} is the label. For example, the template "{0} h" with value "3" gives "3 h".
            // Without a template the raw value is shown. DefinitionId is not carried over, so
            // later merges can only match entries by label.
            restult.Attributes = additionalAttributes.Select(x => new IssueWidgetAttributeValueDto()
            {
                Label = x.Label, Value = !string.IsNullOrEmpty(x.ValueDisplayTemplate) ? string.Format(x.ValueDisplayTemplate, x.Value, x.Label) : x.Value,
                OrderIndex = x.OrderIndex,
                DataType = x.DataType,
                Conditions = x.Conditions
            }).ToList();

            // All later steps add to tempResult.Attributes. The final return wraps tempResult.
            var tempResult = restult;

            //Configuration items
            var configurationItems = await _context.IssueRelation
                .Where(x => x.IssueId == issueId && x.ConfigurationItemId.HasValue)
                .Select(x => new
                {
                    Name = x.ConfigurationItem.DisplayValue,
                    AttributeId = x.AttributeId,
                    Label = x.AttributeId.HasValue ?
                           this._context.AttributeDefinition.FirstOrDefault(a => a.Id == x.AttributeId).Label.Entries.FirstOrDefault(z => z.LanguageCode == _context.UserLanguage).Text
                           : this._context.AttributeDefinition.FirstOrDefault(a => a.SystemAttributeCode == SystemAttributeCode.IssueConfigurationItems).Label.Entries.FirstOrDefault(z => z.LanguageCode == _context.UserLanguage).Text,
                    OrderIndex = x.Attribute.OrderIndex,
                    Attributes = x.AttributeValues.Select(y => new
                    {
                        Name = y.Definition.Name,
                        Label = y.Definition.Label.Entries.FirstOrDefault(z => z.LanguageCode == _context.UserLanguage).Text,
                        Value = y.DataType == AttributeDataType.Bool ? y.BitValue.GetValueOrDefault().ToString()
                            : y.DataType == AttributeDataType.DateTime && y.DateTimeValue.HasValue ? (y.Definition.ControlType == 2 ? y.DateTimeValue.GetValueOrDefault().ToString("yyyy-MM-dd") : (y.Definition.ControlType == 3 ? y.DateTimeValue.GetValueOrDefault().ToString("HH:mm") : y.DateTimeValue.GetValueOrDefault().ToString("yyyy-MM-dd HH:mm")))
                            : y.DataType == AttributeDataType.Dictionary ? (y.DictionaryValue.FullPathValue ?? y.DictionaryValue.Value)
                            : y.DataType == AttributeDataType.DictionaryText ? (y.Definition.DictionaryDefinition.Values.Where(dv => dv.Value == y.StringValue).Select(dv => dv.FullPathValue).FirstOrDefault() ?? y.StringValue)
                            : y.DataType == AttributeDataType.Number ? y.NumericValue.ToString()
                            : y.DataType == AttributeDataType.Decimal ? y.DecimalValue.ToString()
                            : y.DataType == AttributeDataType.Text ? y.StringValue
                            : "",
                        OrderIndex = y.OrderIndex,
                        DataType = y.DataType
                    })
                })
                .ToListAsync();

            // When the issue has no configuration-item relations, this whole block is skipped and
            // the list stays as built above.
            if (configurationItems.Any())
            {
                // Each relation becomes one child entry. Its value is the item's display value,
                // and the item's own attribute values appear as nested entries beneath it.
                foreach (var item in configurationItems)
                {
                    // The ordering rule is the same as for plain attributes. The form position
                    // wins when the relation's attribute is on the form. Otherwise the order is
                    // the offset plus the attribute's OrderIndex, so an attribute with index 3
                    // that is not on the form gets 99999 + 3 = 100002.
                    var formOrderIndex = retrievedFormOrders.FirstOrDefault(x => x.AttributeId == item.AttributeId);
                    // A relation with no attribute reads a null OrderIndex here, so without a form
                    // match its order stays null.
                    var orderIndex = formDefinitionMaxOrderIndex + item.OrderIndex;
                    if (formOrderIndex != null)
                    {
                        // GetOrderIndex replaces the offset value whenever the form has an entry
                        // for this attribute id.
                        orderIndex = formOrderIndex.GetOrderIndex();
                    }

                    // Sub-attributes repeated under one definition name keep only their first
                    // value.
                    var subAttributes = item.Attributes
                        .GroupBy(a => new { a.Name })
                        .Select(b => new
                        {
                            Name = b.Key.Name,
                            Label = b.First().Label,
                            Value = b.First().Value,
                            OrderIndex = b.First().OrderIndex,
                            DataType = b.First().DataType
                        });

                    // Related items are merged under an existing entry whose label matches, and
                    // are otherwise added as a new entry. This matches on the localized label
                    // text, not the attribute id, so two attributes with the same label share one
                    // heading.
                    if (tempResult.Attributes.Any(a => a.Label == item.Label))
                    {
                        // Appends to SubAttributes of the existing entry, which assumes the entry
                        // has a non-null SubAttributes list. Entries built from attribute values
                        // above do not set one in this method.
                        tempResult.Attributes.FirstOrDefault(a => a.Label == item.Label).SubAttributes.Add(new IssueWidgetAttributeValueDto()
                        {
                            Value = item.Name,
                            OrderIndex = orderIndex,
                            SubAttributes = subAttributes.Select(y => new IssueWidgetAttributeValueDto()
                            {
                                Label = y.Label,
                                Value = y.Value,
                                OrderIndex = y.OrderIndex,
                                DataType = y.DataType
                            }).ToList()
                        });
                    }
                    else
                    {
                        // A new heading is created when no entry has this label yet. The label
                        // comes from the relation's attribute definition. When the relation has no
                        // attribute, the label comes from the IssueConfigurationItems system
                        // definition. The heading starts a fresh SubAttributes list, so later
                        // items with the same label are appended under it.
                        tempResult.Attributes.Add(new IssueWidgetAttributeValueDto()
                        {
                            Label = item.Label,
                            OrderIndex = orderIndex,
                            SubAttributes = new List<IssueWidgetAttributeValueDto>()
                            {
                                new IssueWidgetAttributeValueDto()
                                {
                                    // The child works out its order the same way as the heading
                                    // (form position or offset), so at creation the child and its
                                    // heading carry the same order value.
                                    Value = item.Name,
                                    OrderIndex = retrievedFormOrders.FirstOrDefault(x => x.AttributeId == item.AttributeId)?.GetOrderIndex() ?? formDefinitionMaxOrderIndex + item.OrderIndex,
                                    SubAttributes = subAttributes.Select(y => new IssueWidgetAttributeValueDto()
                                    {
                                        Label = y.Label,
                                        Value = y.Value,
                                        OrderIndex = y.OrderIndex,
                                        DataType = y.DataType
                                    }).ToList()
                                }
                            }
                        });
                    }
                }
            }

            //Assets
            var assets = await _context.IssueRelation
                .Where(x => x.IssueId == issueId && x.AssetId.HasValue)
                .Select(x => new
                {
                    Name = x.Asset.DisplayValue,
                    AttributeId = x.AttributeId,
                    Label = x.AttributeId.HasValue ?
                           this._context.AttributeDefinition.FirstOrDefault(a => a.Id == x.AttributeId).Label.Entries.FirstOrDefault(z => z.LanguageCode == _context.UserLanguage).Text
                           : this._context.AttributeDefinition.FirstOrDefault(a => a.SystemAttributeCode == SystemAttributeCode.IssueAssets).Label.Entries.FirstOrDefault(z => z.LanguageCode == _context.UserLanguage).Text,
                    OrderIndex = x.Attribute.OrderIndex,
                    Attributes = x.AttributeValues.Select(y => new
                    {
                        Name = y.Definition.Name,
                        Label = y.Definition.Label.Entries.FirstOrDefault(z => z.LanguageCode == _context.UserLanguage).Text,
                        Value = y.DataType == AttributeDataType.Bool ? y.BitValue.GetValueOrDefault().ToString()
                            : y.DataType == AttributeDataType.DateTime && y.DateTimeValue.HasValue ? (y.Definition.ControlType == 2 ? y.DateTimeValue.GetValueOrDefault().ToString("yyyy-MM-dd") : (y.Definition.ControlType == 3 ? y.DateTimeValue.GetValueOrDefault().ToString("HH:mm") : y.DateTimeValue.GetValueOrDefault().ToString("yyyy-MM-dd HH:mm")))
                            : y.DataType == AttributeDataType.Dictionary ? (y.DictionaryValue.FullPathValue ?? y.DictionaryValue.Value)
                            : y.DataType == AttributeDataType.DictionaryText ? y.StringValue
                            : y.DataType == AttributeDataType.Number ? y.NumericValue.ToString()
                            : y.DataType == AttributeDataType.Decimal ? y.DecimalValue.ToString()
                            : y.DataType == AttributeDataType.Text ? y.StringValue
                            : "",
                        OrderIndex = y.OrderIndex
                    })
                })
                .ToListAsync();

            // Assets follow the same flow as configuration items, with a few differences. A
            // DictionaryText value shows the stored string rather than a dictionary path.
            // Sub-attributes carry no DataType. The label falls back to the IssueAssets system
            // definition.
            if (assets.Any())
            {
                foreach (var item in assets)
                {
                    // Asset relations are matched to the form by their attribute id, in the same
                    // way as configuration items.
                    var formOrderIndex = retrievedFormOrders.FirstOrDefault(x => x.AttributeId == item.AttributeId);
                    // Without a form match the order is 99999 plus the relation attribute's
                    // OrderIndex. It is null when the relation has no attribute.
                    var orderIndex = formDefinitionMaxOrderIndex + item.OrderIndex;
                    if (formOrderIndex != null)
                    {
                        orderIndex = formOrderIndex.GetOrderIndex();
                    }

                    // When several sub-attribute values share a definition name, only the first is
                    // kept.
                    var subAttributes = item.Attributes
                        .GroupBy(a => new { a.Name })
                        .Select(b => new
                        {
                            Name = b.Key.Name,
                            Label = b.First().Label,
                            Value = b.First().Value,
                            OrderIndex = b.First().OrderIndex
                        });

                    // Label matching also finds headings created by configuration items or plain
                    // attributes, so an asset whose label is already present is nested under that
                    // earlier heading.
                    if (tempResult.Attributes.Any(a => a.Label == item.Label))
                    {
                        // The new child takes the form order or offset order worked out above.
                        tempResult.Attributes.FirstOrDefault(a => a.Label == item.Label).SubAttributes.Add(new IssueWidgetAttributeValueDto()
                        {
                            Value = item.Name,
                            OrderIndex = orderIndex,
                            SubAttributes = subAttributes.Select(y => new IssueWidgetAttributeValueDto()
                            {
                                Label = y.Label,
                                Value = y.Value,
                                OrderIndex = y.OrderIndex
                            }).ToList()
                        });
                    }
                    else
                    {
                        // This branch runs when no heading has this label yet. The child list it
                        // creates lets later assets with the same label be nested here.
                        tempResult.Attributes.Add(new IssueWidgetAttributeValueDto()
                        {
                            Label = item.Label,
                            OrderIndex = orderIndex,
                            SubAttributes = new List<IssueWidgetAttributeValueDto>()
                            {
                                new IssueWidgetAttributeValueDto()
                                {
                                    // This child keeps the relation attribute's own OrderIndex
                                    // unchanged, while its heading uses the form or offset order.
                                    Value = item.Name,
                                    OrderIndex = item.OrderIndex,
                                    SubAttributes = subAttributes.Select(y => new IssueWidgetAttributeValueDto()
                                    {
                                        Label = y.Label,
                                        Value = y.Value,
                                        OrderIndex = y.OrderIndex
                                    }).ToList()
                                }
                            }
                        });
                    }
                }
            }

            // Each helper receives the form order, so its entries apply the same ordering rules.
            // Their results are appended unmerged, even if a label already exists.
            tempResult.Attributes.AddRange(await GetRelatedLocationStructureAttribute(issueId, retrievedFormOrders));
            // Organisational-structure entries are placed in the list after the location entries.
            // Their order values come from the same form list.
            tempResult.Attributes.AddRange(await GetRelatedOrganizationalStructureAttribute(issueId, retrievedFormOrders));
            // Person entries follow the organisational entries and are also appended, even when a
            // heading with the same label already exists.
            tempResult.Attributes.AddRange(await GetRelatedPersonAttribute(issueId, retrievedFormOrders));
            // The knowledge-article helper also gets the form order, so its entry's order follows
            // the same form rules.
            var kbatt = await GetRelatedKnowledgeBasePostAttribute(issueId, retrievedFormOrders);
            // The knowledge-article and external-key entries are optional; each is added only when
            // its helper returns one.
            if (kbatt != null)
            {
                // At most one knowledge-article entry is added per call.
                tempResult.Attributes.Add(kbatt);
            }
            // The external-key helper is not given the form list, so any order on its entry comes
            // only from that helper.
            var externalKeyAtt = await GetExternalKeyAttrubute(issueId);
            // Nothing is added when the helper returns null, for example when the issue has no
            // external key entry.
            if (externalKeyAtt != null)
            {
                // The external-key entry is added last, after the knowledge-article entry.
                tempResult.Attributes.Add(externalKeyAtt);
            }
            // This is the method's only return, and it always returns the built result. No failure
            // result is produced here, and exceptions from the queries reach the caller unchanged.
            return new DataAccessResult<IssueWidgetAttributeDto>(tempResult);
        }
    }
}
