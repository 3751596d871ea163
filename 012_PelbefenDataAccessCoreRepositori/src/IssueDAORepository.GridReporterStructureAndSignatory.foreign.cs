/*
 * Fills issue grid rows with organizational structure names and the name of the first signatory
 * receiver, loading them only when a flag or a visible column asks for them. Each method gathers
 * IDs from the rows, runs one query for the distinct set, turns the result into a dictionary and
 * writes the values back onto the same row objects in place. IDs missing from the result get the
 * ItemUnknown message.
 */
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Web.DTO.HelpDesk.Issue;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public partial class IssueDAORepository : CRUDDAORepository<Issue, IssueEF>
    {
        /// <summary>
        /// Reporter and service recipient IDs go into one list, so a single query serves both kinds
        /// of name.
        /// </summary>
        private async Task FillReporterOrganizationalStructureNameAndFullNameAsync(
            List<IssueGridInlineDto> entities,
            bool withReporterOrganizationalStructure,
            List<string> visibleColumns)
        {
            List<Guid>? orgStrIds = [];
            if (withReporterOrganizationalStructure
                || visibleColumns.Contains(REPORTER_ORGANIZATIONAL_STRUCTURE_NAME_ATTRIBUTE_NAME)
                || visibleColumns.Contains(REPORTER_ORGANIZATIONAL_STRUCTURE_FULL_NAME_ATTRIBUTE_NAME))
            {
                orgStrIds.AddRange(entities.Where(x => x.ReporterOrganizationalStructureId is not null)
                    .Select(x => x.ReporterOrganizationalStructureId!.Value));
            }
            // Service recipient IDs are gathered only when one of their columns is visible; no
            // flag turns them on.
            if (visibleColumns.Contains("ServiceRecipientOrganizationalStructureName")
                || visibleColumns.Contains("ServiceRecipientOrganizationalStructureFullName"))
            {
                orgStrIds.AddRange(entities.Where(x => x.ServiceRecipientOrganizationalStructureId is not null)
                    .Select(x => x.ServiceRecipientOrganizationalStructureId!.Value));
            }
            if (orgStrIds.Any())
            {
                // Duplicates are common, for example when the reporter and the service recipient
                // belong to the same unit, so each ID is queried once.
                var distinctorgStrIds = orgStrIds.Distinct();

                var distinctorgStr = await _context.OrganizationalStructure.Where(x => distinctorgStrIds.Contains(x.Id))
                    .Select(x => new { x.Id, x.Name, x.FullPathName }).ToListAsync();

                var orgStrDict = distinctorgStr
                    .ToDictionary(x => x.Id, x => new { x.Name, x.FullPathName });

                entities.ForEach(x =>
                {
                    // Reporter names are written for any row with a reporter ID once the lookup
                    // has run.
                    if (x.ReporterOrganizationalStructureId.HasValue)
                    {
                        if (orgStrDict.TryGetValue(x.ReporterOrganizationalStructureId.Value, out var orgStr))
                        {
                            x.ReporterOrganizationalStructureName = orgStr.Name;
                            x.ReporterOrganizationalStructureFullName = orgStr.FullPathName;
                        }
                        else
                        {
                            // Only the name gets the unknown message; the full name keeps whatever
                            // value the row already had.
                            x.ReporterOrganizationalStructureName = xmlMessages!.ItemUnknown;
                        }

                    }
                    // The visible-column check is repeated because recipient IDs were loaded into
                    // the dictionary only under this same condition.
                    if ((visibleColumns.Contains("ServiceRecipientOrganizationalStructureName")
                    || visibleColumns.Contains("ServiceRecipientOrganizationalStructureFullName")) &&
                    x.ServiceRecipientOrganizationalStructureId.HasValue)
                    {
                        if (orgStrDict.TryGetValue(x.ServiceRecipientOrganizationalStructureId.Value, out var orgStr))
                        {
                            x.ServiceRecipientOrganizationalStructureName = orgStr.Name;
                            x.ServiceRecipientOrganizationalStructureFullName = orgStr.FullPathName;
                        }
                        else
                        {
                            x.ServiceRecipientOrganizationalStructureName = xmlMessages!.ItemUnknown;
                        }

                    }
                });

            }
        }
        private async Task FillFirstSignatoryReceiverAsync(
          List<IssueGridInlineDto> entities,
          bool withFirstSignatoryReceiver,
          List<string> visibleColumns)
        {
            if (withFirstSignatoryReceiver
                || visibleColumns.Contains(FIRST_SIGNATORY_RECEIVER_ATTRIBUTE_NAME))
            {
                var issueIds = entities.Select(x => x.Id).ToList();

                // For each issue, only assignments with a signatory count, and the one with the
                // smallest Id wins. If an issue has such assignments with Id 3 and 7, the value is
                // the SingleManId of assignment 3, which may itself be null.
                Dictionary<Guid?, Guid?> issueAssDict = await _context.IssueAssignment.Where(x => issueIds.Contains(x.IssueId) && x.SignatoryId.HasValue)
                    .OrderBy(x => x.Id).GroupBy(x => x.IssueId).Select(x => x.First()).ToDictionaryAsync(x => x.IssueId, x => x.SingleManId);

                // With only the flag set, the assignment query still runs, but no row is changed
                // unless the column is visible.
                if (visibleColumns.Contains(FIRST_SIGNATORY_RECEIVER_ATTRIBUTE_NAME))
                {
                    var singleManIds = issueAssDict.Values.Where(x => x is not null).Cast<Guid>();
                    // The display name is the first name, a space and the last name, built inside
                    // the query.
                    var singleMans = await _context.SingleMan.Where(x => singleManIds.Contains(x.Id)).Select(x => new { x.Id, fullName = x.FirstName + " " + x.LastName }).ToListAsync();

                    Dictionary<Guid, string>? singleManDict = singleMans.ToDictionary(x => x.Id, x => x.fullName);

                    entities.ForEach(x =>
                    {
                        // There are three outcomes: an assignment without a person gives null, a
                        // person who is found gives their name, and a person who is not found
                        // gives the unknown message.
                        if (issueAssDict.TryGetValue(x.Id, out Guid? singleManId))
                        {
                            if (singleManId is null)
                            {
                                x.FirstSignatoryReceiver = null;
                            }
                            else if (singleManDict.TryGetValue(singleManId.Value, out var singleManName))
                            {
                                x.FirstSignatoryReceiver = singleManName;
                            }
                            else
                            {
                                x.FirstSignatoryReceiver = xmlMessages!.ItemUnknown;
                            }
                        }
                        else
                        {
                            // Issues with no signed assignment get null rather than the unknown
                            // message.
                            x.FirstSignatoryReceiver = null;
                        }

                    });
                }

            }
        }
    }
}
