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
    /// <summary>
    /// True when the person is linked to the issue through a relation whose context is Assignee, or
    /// belongs to the issue's assignee group. Either path is enough.
    /// </summary>
    public async Task<bool> IsPersonAssigneeAsync(Guid issueId, Guid personId)
    {
        return await GetEntityRepository().AnyAsync(x =>
            x.Id == issueId
            && (
                x.IssueRelationIssue.Any(x =>
                    x.PersonId.HasValue
                    && x.PersonId == personId
                    && x.IssueRelationContext.SystemCode == IssuePersonRelationContextCode.Assignee
                )
                || x.AssigneeGroupId.HasValue
                && x.AssigneeGroup.UserGroupMember.Any(x =>
                    x.PersonId == personId
                )
            )
        );
    }

    /// <summary>
    /// Only membership in the assignee group counts here. A person linked directly as assignee, but
    /// not in the group, gets false.
    /// </summary>
    public async Task<bool> IsPersonContributorAsync(Guid issueId, Guid personId)
    {
        return await GetEntityRepository().AnyAsync(x =>
            x.Id == issueId
            && (
                x.AssigneeGroupId.HasValue
                && x.AssigneeGroup.UserGroupMember.Any(x =>
                    x.PersonId == personId
                )
            )
        );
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
