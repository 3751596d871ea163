/*
 * Reads issue data for display and reporting through the shared _context and never writes.
 * GetIssueNumber builds a ticket's visible number from a prefix, a separator and its sequence
 * number. It tries the prefix linked directly to the issue first and falls back to the prefix of
 * the issue's type. GetAllForConfigurationItem gathers report rows for tickets linked through
 * attributes of one configuration item. It first runs a mention-count projection to completion,
 * then the main projection, and merges both in memory into IssueMetricsReport objects.
 */
using Microsoft.EntityFrameworkCore;
using Npgsql.Internal;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.AccessLevels.Levels;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Shared;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using LinqKit;
using Microsoft.EntityFrameworkCore.Query;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public partial class IssueDAORepository : CRUDDAORepository<Issue, IssueEF>
    {

        /// <summary>
        /// The first query reads the prefix linked directly to the issue. The second query is
        /// awaited only when the first returns null. It left-joins the issue type to its prefix, so
        /// a type without a prefix still yields a row, with the type's DictionaryKey in front of
        /// the text. The separator test still reads the prefix. For example, a type prefix "CHG:"
        /// with number 7 gives "CHG: 7". When neither query finds a row, the result is null.
        /// </summary>
        public async Task<string> GetIssueNumber(Guid issueId, LanguageCode languageCode)
        {
            // When the ticket has a prefix, a separator is chosen from the prefix's last
            // character. If it ends in ".", ":" or "-", a space follows; otherwise a dot is added.
            // For example, prefix "INC" and number 42 give "INC.42", and prefix "INC-" gives "INC-
            // 42".
            var issueSubject = await _context.Issue.Where(x => x.Id == issueId)
                                                   .Select(x => x.IssueNoPrefix.Prefix +
                                                             (x.IssueNoPrefix.Prefix.EndsWith(".") ||
                                                              x.IssueNoPrefix.Prefix.EndsWith(":") ||
                                                              x.IssueNoPrefix.Prefix.EndsWith("-")
                                                               ? " "
                                                               : ".") +
                                                               x.Number)
                                                   .FirstOrDefaultAsync() ??
                                         await (from issue in GetEntityRepository()
                                                join issueType in _context.IssueType on issue.IssueTypeId equals issueType.Id
                                                join issuePrefix in _context.IssueNoPrefix on issueType.IssueNoPrefixId equals issuePrefix.Id into issuePrefiXb
                                                from issuePrefix in issuePrefiXb.DefaultIfEmpty()
                                                where issue.Id == issueId
                                                select (issuePrefix!.Prefix ?? issueType.DictionaryKey) +
                                                        (issuePrefix!.Prefix!.EndsWith(".") ||
                                                         issuePrefix.Prefix.EndsWith(":") ||
                                                         issuePrefix.Prefix.EndsWith("-")
                                                          ? " "
                                                          : ".") +
                                                        issue.Number).FirstOrDefaultAsync();

            // Holds whichever query produced a value; it is null only when both returned null, as
            // when no issue has the given id.
            return issueSubject;

        // Report rows come from issue relations whose attribute belongs to the requested
        // configuration item and whose ConfigurationItemId is set. Each row carries the ticket's
        // subject and start date, and the flags and available asset types of its last workflow
        // stage action. It also carries the related attribute, the document status of the ticket's
        // DCRelation entries on attributes of the same item, and the ticket's knowledge base
        // solutions with their title translations. Mention counts are not part of this projection;
        // nothing is read from the database until the mentions query and ToListAsync run below.
        public async Task<List<IssueMetricsReport>> GetAllForConfigurationItem(Guid configurationItemId)
        {
            // The Distinct applies to the whole anonymous projection, nested collections included,
            // so one ticket can still produce several report rows, one per distinct attribute.
            var query = _context.IssueRelation
                                .Where(x => x.Attribute.ConfigurationItemId == configurationItemId && x.ConfigurationItemId.HasValue)
                                .Select(x => new
                                {
                                    x.Issue.Id,
                                    x.Issue.Subject,
                                    x.Issue.StartDate,
                                    x.Issue.LastWorkflowStageAction.WorkflowStageAction.AssignAssetTypeRequired,
                                    x.Issue.LastWorkflowStageAction.WorkflowStageAction.AssignConfigurationItemRequired,
                                    AvailableAssetTypes = x.Issue.LastWorkflowStageAction.WorkflowStageAction.WorkflowStageActionAttribute.Select(wsaa => wsaa.Attribute.AssetType),
                                    AttributeId = x.AttributeId.Value,
                                    AttributeName = x.Attribute.Name,
                                    ConfigurationItemData = x.Issue.DCRelation
                                                                 .Where(dcr => dcr.Attribute.ConfigurationItemId == configurationItemId)
                                                                 .Select(dcr => new IssueMetricsConfigurationItemData
                                                                 {
                                                                     ConfigurationItemId = dcr.ConfigurationItemId.Value,
                                                                     AttributeId = dcr.AttributeId.Value,
                                                                     Value = dcr.DocumentData.Status.Name
                                                                 }),
                                    Solutions = x.Issue.Solution.Where(y => y.KnowledgeBasePostId.HasValue)
                                                                .Select(y => new
                                                                {
                                                                    TranslationDictId = y.KnowledgeBasePost.TitleLanguageDictionary.Id,
                                                                    Translations = y.KnowledgeBasePost.TitleLanguageDictionary.DictionaryTranslation.Select(dt => new
                                                                    {
                                                                        dt.LanguageCode,
                                                                        dt.Translation,
                                                                    })
                                                                })
                                })
                                .Distinct();

            // The mentions projection is executed here by SingleOrDefault, synchronously and
            // before the main query. When more than one distinct row matches the configuration
            // item, it throws. When no row matches, it is null and the report projection below
            // dereferences it.
            var mentionsQuery = _context.IssueRelation.Where(x => x.Attribute.ConfigurationItemId == configurationItemId && x.ConfigurationItemId.HasValue)
                                                      .Select(x => new
                                                      {
                                                          IssueMentions = x.Issue.Mentions.Select(m => m.IssueCommentId).Distinct().Count(),
                                                          Assets = x.Issue.IssueRelation
                                                                    .Where(ir => ir.AssetId.HasValue)
                                                                    .Select(ir => new
                                                                    {
                                                                        ir.Asset.Id,
                                                                        Mentions = ir.Asset.Comments
                                                                                     .Select(ac => ac.Issues.Where(i => x.Issue.Id == i.Id))
                                                                                     .SelectMany(ic => ic.SelectMany(y => y.Mentions))
                                                                                     .Distinct()
                                                                                     .Count()
                                                                    }),
                                                          ConfigurationItem = new
                                                          {
                                                              x.ConfigurationItemId,
                                                              Comments = x.ConfigurationItem.ConfigurationItemComment
                                                                          .Select(ac => ac.GlobalComments.Issues.Where(i => x.Issue.Id == i.Id))
                                                                          .SelectMany(ic => ic.SelectMany(y => y.Mentions))
                                                                          .Distinct()
                                                                          .Count()
                                                          }
                                                      })
                                                      .Distinct()
                                                      .SingleOrDefault();

            // The mapping below runs in memory on these rows and on the single mentions row.
            // StartDate fills both StartDate and CreationDate. The attribute's ConfigurationItemId
            // and Value come from the first ConfigurationItemData entry, so each row needs at
            // least one DCRelation on an attribute of the item or First throws. Solutions without
            // a TranslationDictId become null and are dropped. For mentions, an asset entry with
            // Mentions 3 plus a matching ConfigurationItem with Comments 2 gives 5; with no asset
            // entry it gives 0 + 2. Two asset entries with the same id make SingleOrDefault throw.
            var res = await query.ToListAsync();

            // Mentions for each ticket come from the one mentionsQuery row, not from a row per
            // ticket. Asset mentions are matched by comparing the asset Id with the ticket's
            // AttributeId.
            var data = res.Select(x => new IssueMetricsReport
            {
                Id = x.Id,
                Mentions = (mentionsQuery.Assets.SingleOrDefault(y => y.Id == x.AttributeId)?.Mentions ?? 0) +
                                                (mentionsQuery.ConfigurationItem.ConfigurationItemId == configurationItemId ? mentionsQuery.ConfigurationItem.Comments : 0),
                LastWorkflowStageActionAssignAssetTypeRequired = x.AssignAssetTypeRequired,
                LastWorkflowStageActionAssignConfigurationItemRequired = x.AssignConfigurationItemRequired,
                Subject = x.Subject,
                StartDate = x.StartDate,
                CreationDate = x.StartDate,
                Attribute = new IssueMetricsConfigurationItemAttribute
                {
                    AttributeId = x.AttributeId,
                    AttributeName = x.AttributeName,
                    ConfigurationItemId = x.ConfigurationItemData.First().ConfigurationItemId,
                    Value = x.ConfigurationItemData.First().Value
                },
                LastWorkflowStageActionAvailableAssetTypeIds = x.AvailableAssetTypes.Select(at => at.Id).ToList(),
                Solutions = x.Solutions.Select(solution => solution.TranslationDictId.HasValue
                                                            ? new IssueMetricsSolution
                                                            {
                                                                TranslationDictionaryId = solution.TranslationDictId.Value,
                                                                Translations = solution.Translations.Select(translation => new IssueMetricsTranslation
                                                                {
                                                                    LanguageCode = translation.LanguageCode,
                                                                    Value = translation.Translation
                                                                }).ToList()
                                                            }
                                                            : null)
                                       .Where(sol => sol is { })
                                       .ToList()
            })
                           .ToList();

            // Entries follow the database's row order because nothing sorts them. When no relation
            // matches, the main query returns no rows, so the mapping never reads the null
            // mentions row and an empty list comes back. Nested lists on each entry are already
            // materialized, so callers can read them without further database access.
            return data;
        }
        }
    }
}
