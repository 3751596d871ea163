using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Shared;
using Pelbefen.Utilities;
using Pelbefen.Web.DTO.HelpDesk.Issue;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;

namespace Pelbefen.DataAccess.Core.Repositories;
public partial class IssueDAORepository : CRUDDAORepository<Issue, IssueEF>
{

    private async Task FillDTOsWithCustomAttributesAsync(
    List<IssueGridInlineDto> entities,
    List<AttributeDefinitionEF> attributes,
    List<string> visibleColumns)
    {
        // Only answers for the issues in this batch are loaded.
        var issueIdsToFetch = entities.Select(x => x.Id).ToList();

        // 3) prep answer container
        foreach (var item in entities)
            item.Attributes ??= [];

        // 4) load answers for this batch (only relevant ones)
        var answers = await _context.CustomAttributeValues
            .Include(x => x.SelectValueEntries)
                .ThenInclude(x => x.SelectOptionDefinition)
            .Where(x =>
                x.IssueId != null
                && issueIdsToFetch.Contains(x.IssueId.Value)
                && x.AttributeDefinitionId != null
                && attributes.Select(a => a.Id).Contains(x.AttributeDefinitionId.Value)
            )
            .ToListAsync();

        // 5) group answers: IssueId -> (AttributeId -> answer)
        var answersByIssue = answers
            .Where(x => x.IssueId != null && x.AttributeDefinitionId != null)
            .GroupBy(x => x.IssueId!.Value)
            .ToDictionary(
                g => g.Key,
                g => g
                    .Where(a => a.AttributeDefinitionId != null)
                    .GroupBy(a => a.AttributeDefinitionId!.Value)
                    .ToDictionary(aa => aa.Key, aa => aa.First())
            );
        List<(Guid, Guid, string)> pLiTos = new List<(Guid, Guid, string)> ();


                // original attribute text from dynamic selection
        List<(Guid, Guid, string)> pLiToOrg = await _context.AttributeDefinition
            .Where(x => attributes.Select(a => a.Id).Contains(x.Id))
            .Select(x => ValueTuple.Create(x.Id, x.LabelTranslationRefId, x.Label.Entries.FirstOrDefault(x => x.LanguageCode == LanguageCode.Original).Text))
            .ToListAsync();


        // english-official first
        pLiTos = await _context.AttributeDefinition
            .Where(x => attributes.Select(a => a.Id).Contains(x.Id))
            .Select(x => ValueTuple.Create(x.Id, x.LabelTranslationRefId, x.Label.Entries.FirstOrDefault(x => x.LanguageCode == LanguageCode.EnglishOfficial).Text))
            .ToListAsync();



        // Keyed by attribute definition id. eId and oText both hold the English-official label,
        // and oId holds the Original-language label.
        var pLiTao = pLiTos.ToDictionary(
                j => j.Item1,
                j => new
                {
                    id = j.Item1,
                    eId = j.Item3 
                    ,
                    oId = pLiToOrg.FirstOrDefault(x => x.Item1 == j.Item1).Item3
                    ,
                    oText = j.Item3

                }
            );


        // 7) fill dtos: skip NULL, resolve select-values so provider can just read Text
        foreach (var issue in entities)
        {
            // Issues without stored answers keep the empty Attributes list set above.
            if (!answersByIssue.TryGetValue(issue.Id, out var byAttr))
                continue;

            // Holds one answer per attribute: when several exist, the first one grouped is used.
            foreach (var (attrDefId, custAttr) in byAttr)
            {
                // The checks run in order. A non-null SelectValueEntries list makes the value
                // Select even when the list is empty. Numeric comes before text.
                var type = custAttr.SelectValueEntries != null ? AttributeValueType.Select : (
                    custAttr.NumericValue != null ? AttributeValueType.Numeric : (
                    custAttr.TextValue != null ? AttributeValueType.PlainText : AttributeValueType.Null
                    )



                );
                // x-checkbox (multi) store SelectOptionDefinition
                if (type == AttributeValueType.Select)
                {
                    // Every chosen option becomes its own entry with the same attribute Id, so a
                    // multi-select value yields several entries.
                    if (custAttr.SelectValueEntries is { Count: > 0 })
                    {
                        foreach (var sel in custAttr.SelectValueEntries)
                        {
                            var val = sel.SelectOptionDefinition;
                            // Options without a loaded definition are left out.
                            if (val is null) continue;

                            // If the definition was not found, EId and OId are null and OText is
                            // empty.
                            var eId = pLiTao.TryGetValue(attrDefId, out var ids) ? ids.eId : null;
                            var oId = pLiTao.TryGetValue(attrDefId, out var ids2) ? ids2.oId : null;


                            var oText = pLiTao.TryGetValue(attrDefId, out var ids3) ? ids3.oText : "";

                            issue.Attributes.Add(new CustomAttributesInlineDto
                            {
                                Id = attrDefId,
                                Text = $"{val.Label.Translate()}",
                                EId = eId,
                                OText = oText,
                                OId = oId
                            });
                        }
                    }
                    // single values
                    else
                    {
                        // Reached with an empty list, so SingleOrDefault gives null and the
                        // attribute adds nothing.
                        var val = custAttr.SelectValueEntries?.SingleOrDefault()?.SelectOptionDefinition;
                        if (val is null) continue;

                        var eId = pLiTao.TryGetValue(attrDefId, out var ids) ? ids.eId : null;
                        var oId = pLiTao.TryGetValue(attrDefId, out var ids2) ? ids2.oId : null;
                        var oText = pLiTao.TryGetValue(attrDefId, out var ids3) ? ids3.oText : "";

                        issue.Attributes.Add(new CustomAttributesInlineDto
                        {
                            Id = attrDefId,
                            Text = $"{val.Label.Translate()}",
                            EId = eId,
                            OText = oText,
                            OId = oId
                        });
                    }
                }
                else
                {
                    // everything else - raw fallback
                    var raw = ($"{custAttr.NumericValue}" ?? "")
                        + custAttr.TextValue
                        + custAttr.DateValue?.ToString("O")
                        + custAttr.DateOnlyValue?.ToString("O")
                        + (custAttr.BooleanValue.HasValue ? (custAttr.BooleanValue.Value ? "true" : "false") : "")
                    ;
                    // The raw text joins every non-null field in a fixed order. For example,
                    // numeric 5 with boolean true gives "5true", and an all-null answer gives an
                    // empty Text entry.
                    var eId = pLiTao.TryGetValue(attrDefId, out var ids) ? ids.eId : null;
                    var oId = pLiTao.TryGetValue(attrDefId, out var ids2) ? ids2.oId : null;
                    var oText = pLiTao.TryGetValue(attrDefId, out var ids3) ? ids3.oText : "";

                    issue.Attributes.Add(new CustomAttributesInlineDto
                    {
                        Id = attrDefId,
                        Text = raw,
                        EId = eId,
                        OText = oText,
                        OId = oId
                    });
    }
    }
    }
    }

    private async Task FillDTOsWithCommunicationChannelMapsAsync(List<IssueGridInlineDto> entities, LanguageCode lang, List<string> visibleColumns)
    {
        List<Guid> commChannelsIds = new();
        // Channel ids are collected only when the channel column is shown. Otherwise the list
        // stays empty, the method returns early and the DTOs are left untouched.
        if (visibleColumns.Contains("CommunicationChannelId"))
            commChannelsIds.AddRange(entities.Where(x => x.CommunicationChannelId.HasValue).Select(x => x.CommunicationChannelId!.Value));


        // Skips the database round trip when no visible row has a channel.
        if(commChannelsIds.Any()==false) return ;

        var distinctccIds = commChannelsIds.Distinct();

// Loads one row per channel, with its name in the requested language and its system code, so each
// DTO can resolve its channel from memory.
var ccList    = await _context.CommunicationChannel
    .Where(x => distinctccIds.Contains ( x.Id))
    .Select(x => new
    {
        x.Id,
        Name = x.Name.Entries
            .FirstOrDefault(x => x.LanguageCode == lang)
            .Text,
        x.SystemCode
    })
    .ToListAsync();

    // convert to dictionary for lookup
    var ccDict = ccList.ToDictionary(x => x.Id, x => new { x.Name, x.SystemCode });
    // Each DTO resolves its own channel through this dictionary, which is keyed by channel id.
    entities.ForEach(x => x.ToDisplayValuesVisibility(ccDict));
    

    }
                }
