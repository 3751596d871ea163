/*
 * Hands out sequential numbers for issues and reads single issue dates, attribute values and state
 * flags through the shared context. The yearly counter keeps its number in a configuration row
 * found by key, next to a row holding the current year. When the clock's year differs from that
 * year row, the counters restart and the year row is rewritten. The per-type and per-category
 * counters live on the IssueType and IssueCategory rows and are incremented and saved inside a
 * loop that catches concurrency conflicts. GetAttributeValue either reads a stored attribute value
 * or calls one of the issue date readers, depending on the attribute's system code.
 */
using AutoMapper;
using Microsoft.CSharp.RuntimeBinder;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Internal;
using Pelbefen.DataAccess.Core.Extensions;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Shared;
using Pelbefen.Utilities;
using Pelbefen.Web.DTO;
using Pelbefen.Web.DTO.HelpDesk;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Dynamic.Core;
using System.Net.WebSockets;
using System.Text.Encodings.Web;
using System.Threading.Tasks;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public partial class IssueDAORepository : CRUDDAORepository<Issue, IssueEF>
    {
        /// <summary>
        /// Returns the next number from the named yearly counter, which defaults to the issue
        /// counter, and saves it. Example: if the year row matches the clock and the counter holds
        /// "41", the loop stores "42" and returns 42. If the year row is behind the clock, the
        /// counter is treated as 0 and the call returns 1.
        /// </summary>
        public async Task<int> GetLastIssueAutoNumberByYearWithIncrement(string key = null)
        {
            if (null == key)
                key = ConfigurationKey.LastIssueAutoNumberByYear;

            int year = 0;
            int lastNumber = 0;
            // The year row is created on first use with the clock's year. In that branch year
            // equals the clock, so the later year-change paths, which dereference keyYear, are not
            // taken when it was null.
            var keyYear = await _context.Configuration.FirstOrDefaultAsync(x => x.Key == ConfigurationKey.CurrentYear);
            if (null == keyYear)
            {
                await _context.Configuration.AddAsync(new ConfigurationEF() { Id = Guid.NewGuid(), DralaDexId = _context.DralaDexId, Key = ConfigurationKey.CurrentYear, Value = DateTime.Now.Year.ToString() ?? "" });
                await _context.SaveChangesAsync();
                year = DateTime.Now.Year;
            }
            else
            {
                // Convert.ToInt32 throws FormatException when the stored value is not numeric.
                year = Convert.ToInt32(keyYear.Value);
            }

            // The year row is shared by both ByYear counters, so a new year restarts the other one too.
            if (year != DateTime.Now.Year)
                foreach (var other in await _context.Configuration.Where(x => x.Key != key && (x.Key == ConfigurationKey.LastIssueAutoNumberByYear || x.Key == ConfigurationKey.LastIssueChangeAutoNumberByYear)).ToListAsync())
                    other.Value = "0";

            // A missing counter row is created holding "1" and 1 is returned; a stored year row
            // that differs from the clock's year is brought up to date in the same save.
            var item = await _context.Configuration.FirstOrDefaultAsync(x => x.Key == key);
            if (null == item) {
                // The reset of the other counter is only tracked so far, so it is written by this
                // same save.
                if (year != DateTime.Now.Year)
                    keyYear.Value = DateTime.Now.Year.ToString() ?? "";
                await _context.Configuration.AddAsync(new ConfigurationEF() { Id = Guid.NewGuid(), DralaDexId = _context.DralaDexId, Key = key, Value = "1" });
                await _context.SaveChangesAsync();
                return 1;
            }
            

            // This value is read before the year check and is thrown away below when the year has
            // changed.
            lastNumber = Convert.ToInt32(item.Value);
            if (year != DateTime.Now.Year) {
                keyYear.Value = DateTime.Now.Year.ToString() ?? "";
                // This save persists the new year and the other counter's reset before any
                // increment, so the restart is stored even if every increment attempt conflicts.
                await _context.SaveChangesAsync();
                // Starting from 0 makes the first increment give 1.
                lastNumber = 0;
            }
            // A concurrency conflict reloads the counter row, so the next attempt continues from
            // the stored number. The tenth conflict is rethrown, so no unsaved number is returned.
            int attemps = 0;
            while (attemps < 10)
            {
                try
                {
                    item.Value = (++lastNumber).ToString() ?? "";

                    await _context.SaveChangesAsync();
                    return lastNumber;
                }
                catch (DbUpdateConcurrencyException ex)
                {
                    attemps++;
                    if (attemps >= 10)
                        throw;
                    foreach (var entry in ex.Entries)
                        await entry.ReloadAsync();
                    // If the reloaded row holds a number this context did not write, numbering
                    // continues from it. Convert.ToInt32 turns a null value into 0.
                    lastNumber = Convert.ToInt32(item.Value);
                }
            }
            // The loop cannot end without returning, because the tenth conflict is rethrown.
            return lastNumber;
        }

        /// <summary>
        /// Increments the type's LastAutoNumber and returns it once it is saved. Up to ten save
        /// attempts are made. A concurrency conflict only counts an attempt and does not reload the
        /// entity, so the next attempt increments the value already held in memory.
        /// </summary>
        public async Task<int> GetLastIssueTypeAutoNumberWithIncrement(Guid issueTypeId)
        {
            var item = await _context.IssueType.FirstOrDefaultAsync(x => x.Id == issueTypeId);

            int attemps = 0;
            while (attemps < 10)
            {
                try
                {
                    item.LastAutoNumber++;

                    // SaveChanges is called synchronously here, although the method is async.
                    _context.SaveChanges();
                    return item.LastAutoNumber;
                }
                catch (DbUpdateConcurrencyException)
                {
                    attemps++;
                }
            }
            // This line is reached only after ten conflicting attempts, and it returns the value
            // last held in memory.
            return item.LastAutoNumber;
        }
        /// <summary>
        /// Works the same way as the type's issue counter, but on LastAutoChangeNumber, which is
        /// counted separately.
        /// </summary>
        public async Task<int> GetLastIssueTypeAutoChangeNumberWithIncrement(Guid issueTypeId)
        {
            var item = await _context.IssueType.FirstOrDefaultAsync(x => x.Id == issueTypeId);

            int attemps = 0;
            while (attemps < 10)
            {
                try
                {
                    item.LastAutoChangeNumber++;
                    _context.SaveChanges();
                    return item.LastAutoChangeNumber;
                }
                catch (DbUpdateConcurrencyException)
                {
                    attemps++;
                }
            }
            return item.LastAutoChangeNumber;
        }

        /// <summary>
        /// Numbers come from the nearest category with a non-empty IssueNumberMask, found by
        /// walking up through ParentId, and that category's counter is the one incremented.
        /// Example: a category without a mask whose parent has one increments the parent's counter.
        /// If no category in the chain has a mask, or the id or a parent id matches no row, the
        /// result is 0 and nothing is saved.
        /// </summary>
        public async Task<int> GetLastIssueCategoryAutoNumberWithIncrement(Guid issueCategoryId)
        {
            var item = await _context.IssueCategory.FirstOrDefaultAsync(x => x.Id == issueCategoryId);

            while (null != item)
            {
                if (!string.IsNullOrEmpty(item.IssueNumberMask))
                    break;

                if (item.ParentId == null)
                {
                    // A root category without a mask clears item, so the method returns 0.
                    item = null;
                    break;
                }
                item = await _context.IssueCategory.FirstOrDefaultAsync(x => x.Id == item.ParentId);
            }

            if (null == item)
                return 0;

            int attemps = 0;
            while (attemps < 10)
            {
                try
                {
                    item.LastIssueNumberMaskAutoNumber++;
                    _context.SaveChanges();
                    return item.LastIssueNumberMaskAutoNumber;
                }
                catch (DbUpdateConcurrencyException)
                {
                    attemps++;
                }
            }
            return item.LastIssueNumberMaskAutoNumber;
        }

        /// <summary>
        /// Unlike the issue-number counter, this one does no parent walk and needs no mask. The
        /// category's own LastIssueChangeNumberMaskAutoNumber is incremented, and only a missing
        /// category gives 0.
        /// </summary>
        public async Task<int> GetLastIssueCategoryAutoChangeNumberWithIncrement(Guid issueCategoryId)
        {
            var item = await _context.IssueCategory.FirstOrDefaultAsync(x => x.Id == issueCategoryId);
            if (null == item)
                return 0;

            int attemps = 0;
            while (attemps < 10)
            {
                try
                {
                    item.LastIssueChangeNumberMaskAutoNumber++;
                    _context.SaveChanges();
                    return item.LastIssueChangeNumberMaskAutoNumber;
                }
                catch (DbUpdateConcurrencyException)
                {
                    attemps++;
                }
            }
            return item.LastIssueChangeNumberMaskAutoNumber;
        }

        /// <summary>
        /// Reads one typed column of the value row that matches both the issue and the definition.
        /// The result is null when no row exists or the column is unset. The query has no ordering,
        /// so if several rows match, which one is read is not fixed.
        /// </summary>
        public async Task<bool?> GetBitAttributeValue(Guid issueId, Guid attributeId) {
            return await _context.IssueAttributeValue
                .Where(x=> x.ParentId == issueId && x.DefinitionId == attributeId)
                .Select(x => x.BitValue)
                .FirstOrDefaultAsync();
        }

        /// <summary>
        /// Same lookup as the bit reader, but it returns NumericValue.
        /// </summary>
        public async Task<double?> GetNumericAttributeValue(Guid issueId, Guid attributeId)
        {
            return await _context.IssueAttributeValue
                .Where(x => x.ParentId == issueId && x.DefinitionId == attributeId)
                .Select(x => x.NumericValue)
                .FirstOrDefaultAsync();
        }

        public async Task<DateTime?> GetDateTimeAttributeValue(Guid issueId, Guid attributeId)
        {
            return await _context.IssueAttributeValue
                .Where(x => x.ParentId == issueId && x.DefinitionId == attributeId )
                .Select(x => x.DateTimeValue)
                .FirstOrDefaultAsync();
        }

        /// <summary>
        /// Returns one entry per matching row, so a multi-valued attribute yields all of its
        /// dictionary ids. An empty list means there are no rows, and a null entry means a row
        /// without a dictionary value.
        /// </summary>
        public async Task<List<Guid?>> GetDictionaryIdsAttributeValue(Guid issueId, Guid attributeId)
        {
            return await _context.IssueAttributeValue
                .Where(x => x.ParentId == issueId && x.DefinitionId == attributeId)
                .Select(x => x.DictionaryValueId)
                .ToListAsync();
        }

        /// <summary>
        /// Like the dictionary reader, this returns one string per matching row, nulls included.
        /// </summary>
        public async Task<List<string>> GetStringListAttributeValue(Guid issueId, Guid attributeId)
        {
            return await _context.IssueAttributeValue
                .Where(x => x.ParentId == issueId && x.DefinitionId == attributeId)
                .Select(x => x.StringValue)
                .ToListAsync();
        }


        /// <summary>
        /// Projects a single column. The result is null both when the issue does not exist and when
        /// the date is unset, so callers cannot tell these two cases apart.
        /// </summary>
        public async Task<DateTime?> GetIssueClosedDate(Guid issueId)
        {
            return await _context.Issue
                .Where(x => x.Id == issueId)
                .Select(x => x.ClosedDate)
                .FirstOrDefaultAsync();
        }

        public async Task<DateTime?> GetIssueDueDate(Guid issueId)
        {
            return await _context.Issue
                .Where(x => x.Id == issueId)
                .Select(x => x.DueDate)
                .FirstOrDefaultAsync();
        }

        public async Task<DateTime?> GetIssueCreatedDate(Guid issueId)
        {
            return await _context.Issue
                .Where(x => x.Id == issueId)
                .Select(x => x.CreatedDate)
                .FirstOrDefaultAsync();
        }

        public async Task<DateTime?> GetIssueSuspendedToDate(Guid issueId)
        {
            return await _context.Issue
                .Where(x => x.Id == issueId)
                .Select(x => x.SuspendedToDate)
                .FirstOrDefaultAsync();
        }

        public async Task<DateTime?> GetIssuePlannedChangeDate(Guid issueId)
        {
            return await _context.Issue
                .Where(x => x.Id == issueId)
                .Select(x => x.PlannedChangeDate)
                .FirstOrDefaultAsync();
        }

        public async Task<DateTime?> GetIssueArchivedDate(Guid issueId)
        {
            return await _context.Issue
                .Where(x => x.Id == issueId)
                .Select(x => x.ArchivedDate)
                .FirstOrDefaultAsync();
        }

        public async Task<DateTime?> GetIssueLastCommentDate(Guid issueId)
        {
            return await _context.Issue
                .Where(x => x.Id == issueId)
                .Select(x => x.LastCommentDate)
                .FirstOrDefaultAsync();
        }

        /// <summary>
        /// The three reservation readers follow the same single-column pattern over the issue's
        /// reservation fields.
        /// </summary>
        public async Task<DateTime?> GetIssueReservationDate(Guid issueId)
        {
            return await _context.Issue
                .Where(x => x.Id == issueId)
                .Select(x => x.IssueReservationDate)
                .FirstOrDefaultAsync();
        }

        public async Task<DateTime?> GetIssueReservationFrom(Guid issueId)
        {
            return await _context.Issue
                .Where(x => x.Id == issueId)
                .Select(x => x.IssueReservationFrom)
                .FirstOrDefaultAsync();
        }

        public async Task<DateTime?> GetIssueReservationTo(Guid issueId)
        {
            return await _context.Issue
                .Where(x => x.Id == issueId)
                .Select(x => x.IssueReservationTo)
                .FirstOrDefaultAsync();
        }


        /// <summary>
        /// Looks up the attribute's system code with a new AttributeDefinitionDAORepository built
        /// on the same context and mapper. Without a code, the value comes from the first matching
        /// attribute value row through GetValue. With a code, four date codes map to the matching
        /// Issue column.
        /// </summary>
        public async Task<object> GetAttributeValue(Guid issueId, Guid attributeId) {
            var systemCode = await new AttributeDefinitionDAORepository(_context, mapper).GetAttributeSystemCode(attributeId);
            if (null == systemCode)
            {
                return await _context.IssueAttributeValue
                    .Where(x => x.ParentId == issueId && x.DefinitionId == attributeId)
                    .Select(x => x.GetValue())
                    .FirstOrDefaultAsync();
            }
            else
            {
                if (systemCode == SystemAttributeCode.IssueClosedDate)
                    return await GetIssueClosedDate(issueId);
                else if (systemCode == SystemAttributeCode.IssueDueDate)
                    return await GetIssueDueDate(issueId);
                else if (systemCode == SystemAttributeCode.IssueCreatedDate)
                    return await GetIssueCreatedDate(issueId);
                else if (systemCode == SystemAttributeCode.IssueSuspendedToDate)
                    return await GetIssueSuspendedToDate(issueId);
            }
            // Reached for any system code other than the four handled above.
            return null;
        }


        /// <summary>
        /// AnyAsync gives false both for an unconfirmed issue and for an id with no issue row.
        /// </summary>
        public async Task<bool> IsIssueConfirmed(Guid issueId)
        {
            return await GetEntityRepository()
                                .Where(x => x.Id == issueId && x.ConfirmationDate.HasValue)
                                .AnyAsync();
        }
        public async Task<bool> IsIssueCanceled(Guid issueId)
        {
            return await GetEntityRepository()
                                .Where(x => x.Id == issueId && x.CanceledDate.HasValue)
                                .AnyAsync();
        }
        public async Task<bool> IsIssueClosed(Guid issueId) {
             return await GetEntityRepository()
                                            .Where(x => x.Id == issueId && x.ClosedDate.HasValue)
                                            .AnyAsync();
        }
        /// <summary>
        /// True when the issue exists and either date is set.
        /// </summary>
        public async Task<bool> IsIssueClosedOrConfirmed(Guid issueId) {
            return await GetEntityRepository()
                                           .Where(x => x.Id == issueId && (x.ClosedDate.HasValue || x.ConfirmationDate.HasValue))
                                           .AnyAsync();
        }

        /// <summary>
        /// True only when the issue exists and ReporterId has a value.
        /// </summary>
        public async Task<bool> IsReporterAssigned(Guid issueId) {
            return await GetEntityRepository()
                                            .Where(x => x.Id == issueId && x.ReporterId.HasValue)
                                            .AnyAsync();
        }

        /// <summary>
        /// Requires the issue to exist with neither date set. For a missing id, both this check and
        /// IsIssueClosedOrConfirmed return false, so this is not simply the negation of that check.
        /// </summary>
        public async Task<bool> ExistsNotClosedAndNotConfirmedIssue(Guid issueId) {
            return await GetEntityRepository()
                                           .Where(x => x.Id == issueId && !x.ClosedDate.HasValue && !x.ConfirmationDate.HasValue)
                                           .AnyAsync();
        }
            /// <summary>
        /// Whether any configuration item is related to the issue.
        /// </summary>
        public async Task<bool> AnyRelatedConfigurationItem(Guid issueId)
            => await _context.IssueRelation.AnyAsync(x => x.IssueId == issueId && x.ConfigurationItemId != null);

        /// <summary>
        /// Whether a configuration item of one of the types is related to the issue.
        /// </summary>
        public async Task<bool> AnyRelatedConfigurationItemWithType(Guid issueId, List<Guid> ciTypeIds)
            => await _context.IssueRelation.AnyAsync(x => x.IssueId == issueId && x.ConfigurationItemId != null
                && ciTypeIds.Contains(x.ConfigurationItem.CITypeId));

        /// <summary>
        /// Whether a configuration item of a type outside the list is related to the issue.
        /// </summary>
        public async Task<bool> AnyRelatedConfigurationItemWithDifferentType(Guid issueId, List<Guid> ciTypeIds)
            => await _context.IssueRelation.AnyAsync(x => x.IssueId == issueId && x.ConfigurationItemId != null
                && !ciTypeIds.Contains(x.ConfigurationItem.CITypeId));
}
}
