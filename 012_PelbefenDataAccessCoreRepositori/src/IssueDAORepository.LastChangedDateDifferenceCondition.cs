/*
 * Narrows an issue query by how many days ago each issue's status last changed. The cutoff is the
 * current UTC time minus ThresholdValue days. It is compared with the ModifiedAt of the newest
 * issue-status history entry, and the comparison uses the filter's Operator. Issues with no status
 * history are excluded whenever a recognised operator is given.
 */
using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Shared;
using Pelbefen.Shared.DataFilters;
using System.Linq.Expressions;

namespace Pelbefen.DataAccess.Core.Repositories
{

    public partial class IssueDAORepository : CRUDDAORepository<Issue, IssueEF>
    {
        #region private methods

        /// <summary>
        /// Only adds Where clauses to the query passed in, so the caller's other filters still
        /// apply.
        /// </summary>
        private IQueryable<IssueEF> GetIssueLastChangedDateDifferenceConditionQuery(IQueryable<IssueEF> query, IssueDataFilter issueFilter)
        {
            // "=" compares calendar dates only. With ThresholdValue 2, it keeps issues whose last
            // status change fell on the UTC day two days before today.
            if (issueFilter.Operator == "=")
            {
                // The Any guard drops issues that have no status entry, so FirstOrDefault never
                // stands in for a missing change.
                query = query.Where(x => x.IssueHistory.Any(x => x.AttributeDefinition.SystemAttributeCode == SystemAttributeCode.IssueStatus)
                    && DateTime.UtcNow.AddDays(-(double)issueFilter.ThresholdValue).Date
                    == x.IssueHistory.Where(x => x.AttributeDefinition.SystemAttributeCode == SystemAttributeCode.IssueStatus).OrderByDescending(x => x.ModifiedAt).Select(z => z.ModifiedAt.Value.Date).FirstOrDefault());
            }
            else if (issueFilter.Operator == "<")
            {
                // The remaining operators compare full timestamps. With ThresholdValue 3, "<"
                // keeps issues whose status changed within the last three days.
                query = query.Where(x => x.IssueHistory.Any(x => x.AttributeDefinition.SystemAttributeCode == SystemAttributeCode.IssueStatus)
                    && DateTime.UtcNow.AddDays(-(double)issueFilter.ThresholdValue)
                    < x.IssueHistory.Where(x => x.AttributeDefinition.SystemAttributeCode == SystemAttributeCode.IssueStatus).OrderByDescending(x => x.ModifiedAt).Select(z => z.ModifiedAt).FirstOrDefault());
            }
            else if (issueFilter.Operator == ">")
            {
                // ">" keeps issues whose last status change is older than the cutoff, meaning the
                // status has gone unchanged for longer than ThresholdValue days.
                query = query.Where(x => x.IssueHistory.Any(x => x.AttributeDefinition.SystemAttributeCode == SystemAttributeCode.IssueStatus)
                    && DateTime.UtcNow.AddDays(-(double)issueFilter.ThresholdValue)
                    > x.IssueHistory.Where(x => x.AttributeDefinition.SystemAttributeCode == SystemAttributeCode.IssueStatus).OrderByDescending(x => x.ModifiedAt).Select(z => z.ModifiedAt).FirstOrDefault());
            }
            else if (issueFilter.Operator == "<=")
            {
                query = query.Where(x => x.IssueHistory.Any(x => x.AttributeDefinition.SystemAttributeCode == SystemAttributeCode.IssueStatus)
                    && DateTime.UtcNow.AddDays(-(double)issueFilter.ThresholdValue)
                    <= x.IssueHistory.Where(x => x.AttributeDefinition.SystemAttributeCode == SystemAttributeCode.IssueStatus).OrderByDescending(x => x.ModifiedAt).Select(z => z.ModifiedAt).FirstOrDefault());
            }
            else if (issueFilter.Operator == ">=")
            {
                query = query.Where(x => x.IssueHistory.Any(x => x.AttributeDefinition.SystemAttributeCode == SystemAttributeCode.IssueStatus)
                    && DateTime.UtcNow.AddDays(-(double)issueFilter.ThresholdValue)
                    >= x.IssueHistory.Where(x => x.AttributeDefinition.SystemAttributeCode == SystemAttributeCode.IssueStatus).OrderByDescending(x => x.ModifiedAt).Select(z => z.ModifiedAt).FirstOrDefault());
            }

            // An unrecognised Operator falls through every branch, so the query is returned
            // unfiltered.
            return query;
        }

        #endregion
    }
}
