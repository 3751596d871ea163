/*
 * Helpers that fill the display fields of one grid row (IssueGridInlineDto) from loosely typed row
 * sets. Each method casts its dynamic argument to a sequence, keeps the rows whose IssueId equals
 * the row's Id, and joins the chosen values into a string or builds a dictionary. No state is
 * shared except the DTO passed in. SetDocumentValues overwrites the document fields while
 * SetWarehouseDocumentLinks appends to them, so the overwriting call must come first or its values
 * replace the warehouse links.
 */
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Web.DTO.HelpDesk.Issue;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Pelbefen.DataAccess.Core.Repositories
{
    /// <summary>
    /// Репозиторий доступа Issue entity
    /// </summary>
    public partial class IssueDAORepository : CRUDDAORepository<Issue, IssueEF>
    {
        private void SetIssueObservers(IssueGridInlineDto x, dynamic observers)
        {
            // Gives an empty string when no observer rows match; each name is FirstName, a space,
            // then LasName.
            x.ObserversFormatted = string.Join(", ", ((IEnumerable<dynamic>)observers).Where(y => y.IssueId == x.Id).Select(y => y.FirstName + " " + y.LasName));
        }

        private void SetWarehouseDocumentLinks(IssueGridInlineDto x, dynamic warehouseDocuments)
        {
            // Appends rather than assigns. The comma is added whenever the field already holds
            // text, even if this issue has no warehouse documents, so "A1" would become "A1,".
            var docFormatted = string.Join(",", ((IEnumerable<dynamic>)warehouseDocuments).Where(y => y.IssueId == x.Id).Select(y => y.DocuemntNumber));
            if (string.IsNullOrEmpty(x.DocumentsFormatted))
                x.DocumentsFormatted += docFormatted;
            else
                x.DocumentsFormatted += "," + docFormatted;

            // The cast to Guid? makes a null DocumentId an empty entry, so the id list stays
            // aligned by position with the number list.
            var docIdsFormatted = string.Join(",", ((IEnumerable<dynamic>)warehouseDocuments).Where(y => y.IssueId == x.Id).Select(y => ((Guid?)y.DocumentId).ToString()));
            if (string.IsNullOrEmpty(x.DocumentsFormattedIds))
                x.DocumentsFormattedIds += docIdsFormatted;
            else
                x.DocumentsFormattedIds += "," + docIdsFormatted;

            // Adds one "1" per warehouse document; SetDocumentValues writes "0" per regular
            // document. For example, two regular documents and one warehouse document give
            // "0,0,1", which marks each position in the number and id lists.
            var docKindsFormatted = string.Join(",", ((IEnumerable<dynamic>)warehouseDocuments).Where(y => y.IssueId == x.Id).Select(y => 1.ToString() ?? ""));
            if (string.IsNullOrEmpty(x.DocumentsFormattedKinds))
                x.DocumentsFormattedKinds = docKindsFormatted;
            else
                x.DocumentsFormattedKinds += "," + docKindsFormatted;
        }

        private void SetDocumentValues(IssueGridInlineDto x, dynamic documents)
        {
            // Assigns, discarding anything already in these fields.
            x.DocumentsFormatted = string.Join(",", ((IEnumerable<dynamic>)documents).Where(y => y.IssueId == x.Id).Select(y => y.DocuemntNumber));
            x.DocumentsFormattedIds = string.Join(",", ((IEnumerable<dynamic>)documents).Where(y => y.IssueId == x.Id).Select(y => ((Guid?)y.DocumentId).ToString()));
            x.DocumentsFormattedKinds = string.Join(",", ((IEnumerable<dynamic>)documents).Where(y => y.IssueId == x.Id).Select(y => 0.ToString() ?? ""));
            // The three date lists are joined with newlines and use the same filter, so the nth
            // line of each belongs to the same document.
            x.DocumentsDate = string.Join("\n", ((IEnumerable<dynamic>)documents).Where(y => y.IssueId == x.Id).Select(y => y.DocumentDateOfWriting));
            x.DocumentsPostedDate = string.Join("\n", ((IEnumerable<dynamic>)documents).Where(y => y.IssueId == x.Id).Select(y => y.DocumentPostedDate));
            x.DocumentsReceivedDate = string.Join("\n", ((IEnumerable<dynamic>)documents).Where(y => y.IssueId == x.Id).Select(y => y.DocumentReceivedDate));
        }

        private void SetIssuePersons(IssueGridInlineDto x, dynamic persons)
        {
            x.AssigneePersonsFormatted = string.Join(", ", ((IEnumerable<dynamic>)persons).Where(y => y.IssueId == x.Id).Select(y => y.FirstName + " " + y.LasName));
            // FirstOrDefault returns null when no assignee rows match this issue.
            x.AssigneePersonFirstId = ((IEnumerable<dynamic>)persons).Where(y => y.IssueId == x.Id).Select(c => c.PersonId).FirstOrDefault();
            // Skips blank departments and removes repeats, so two assignees from one department
            // show it once.
            x.AssigneePersonsDepartmentsFormatted = string.Join(", ", ((IEnumerable<dynamic>)persons)
                .Where(y => y.IssueId == x.Id && !string.IsNullOrWhiteSpace(y.Department))
                .Select(y => y.Department)
                .Distinct());
        }

        private void SetRecipient(IssueGridInlineDto x, dynamic persons)
        {
            // Uses the same name format as the observer and assignee lists.
            x.PersonsFormatted = string.Join(", ", ((IEnumerable<dynamic>)persons).Where(y => y.IssueId == x.Id).Select(y => y.FirstName + " " + y.LasName));
        }

        private void SetCostCenters(IssueGridInlineDto x, dynamic cc)
        {
            // Each entry reads as the name followed by the number in brackets.
            x.CostCentersFormatted = string.Join(", ", ((IEnumerable<dynamic>)cc)
                .Where(y => y.IssueId == x.Id)
                .Select(y => y.Name + " [" + y.Number + "]"));
        }

        private void SetIssueStatusAggregation(IssueGridInlineDto x, dynamic issueStatusAggregation)
        {
            // Keys are status ids with hyphens turned into underscores, and values are
            // "name;time". ToDictionary throws if one issue has two rows with the same status id.
            x.StatusAggregation = ((IEnumerable<dynamic>)issueStatusAggregation)
                .Where(y => y.IssueId == x.Id)
                .ToDictionary(
                    k => (string)k.IssueStatusId.ToString().Replace("-", "_"),
                    v => (string)(v.IssueStatusName + ";" + v.Time.ToString()));
        }

        private void SetIssueAssigneeGroupAggregation(IssueGridInlineDto x, dynamic assigneeGroupAggregation)
        {
            // A null group id becomes the key "", so two such rows for one issue make ToDictionary
            // throw.
            x.AssigneeGroupAggregation = ((IEnumerable<dynamic>)assigneeGroupAggregation)
                .Where(y => y.IssueId == x.Id)
                .ToDictionary(
                    k => ((Guid?)k.AssigneeGroupId).ToString().Replace("-", "_"),
                    v => (string)(v.AssigneeGroupDisplayName + ";" + v.Time.ToString()));
        }

        private void SetIssues(IssueGridInlineDto x, dynamic attributesLinks)
        {
            // The number and id lists use the same filter and order, so their entries line up by
            // position.
            x.IssuesFormatted = string.Join(", ", ((IEnumerable<dynamic>)attributesLinks)
                .Where(y => y.IssueId == x.Id)
                .Select(y => y.RelatedNumber));
            x.IssuesFormattedIds = string.Join(", ", ((IEnumerable<dynamic>)attributesLinks)
                .Where(y => y.IssueId == x.Id)
                .Select(y => y.RelatedId));
        }

        private void SetChildIssues(IssueGridInlineDto x, dynamic attributesLinks)
        {
            // Same shape as SetIssues but fills the child-issue fields from its own link rows.
            x.ChildIssuesFormatted = string.Join(", ", ((IEnumerable<dynamic>)attributesLinks)
                .Where(y => y.IssueId == x.Id)
                .Select(y => y.RelatedNumber));
            x.ChildIssuesFormattedIds = string.Join(", ", ((IEnumerable<dynamic>)attributesLinks)
                .Where(y => y.IssueId == x.Id)
                .Select(y => y.RelatedId));
        }

        private void SetReporterOrganizationContacts(IssueGridInlineDto x, dynamic reporterOrganizationContacts)
        {
            x.ReporterOrganizationContactsFormatted = string.Join(", ", ((IEnumerable<dynamic>)reporterOrganizationContacts)
               .Where(y => y.IssueId == x.Id)
               .Select(y => y.ContactName));

            // Contacts without an email are skipped here but not in the name list, so the two
            // lists can differ in length and do not line up.
            x.ReporterOrganizationContactsEmailFormatted = string.Join(", ", ((IEnumerable<dynamic>)reporterOrganizationContacts)
              .Where(y => y.IssueId == x.Id && string.IsNullOrEmpty(y.Email) == false)
              .Select(y => y.Email));
        }
    }
}
