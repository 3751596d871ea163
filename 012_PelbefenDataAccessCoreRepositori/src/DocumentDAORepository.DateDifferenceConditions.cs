/*
 * Filters a document query by the number of days between two dates, keeping documents whose day
 * count compares to a threshold as the filter's operator says. Each side of the difference is
 * either an attribute definition ID or the current time. The entry method looks up both
 * definitions in the supplied list, puts an empty definition in place of any ID it cannot find,
 * and picks a builder by the operator string. Each builder adds one Where clause for one of three
 * side combinations. For each side it reads a document date column when the definition has one of
 * three system codes, or otherwise the DateTimeValue of the document's attribute value. Nothing
 * runs here; the clause joins the returned IQueryable and EF Core turns it into SQL DATEDIFF when
 * the caller enumerates it.
 */
using AutoMapper.QueryableExtensions;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Extensions;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.Core.Documents;
using Pelbefen.Shared.DataFilters;
using System;
using System.Collections.Generic;
using System.Linq;
namespace Pelbefen.DataAccess.Core.Repositories;
using Pelbefen.DataAccess.Core.Repositories.Common;
using System.Linq;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.Core.Documents;
using Pelbefen.Shared;
using Pelbefen.Shared.DataFilters;
using System.Collections.Generic;


public partial class DocumentDAORepository : CRUDDAORepository<Document, DocumentEF>

{
    /// <summary>
    /// A null attribute list returns the query untouched, even when the filter sets IDs, so no date
    /// filtering happens without definitions. An operator other than "=", "&lt;", "&gt;", "&lt;="
    /// or "&gt;=" also returns the query unchanged, because no branch below matches it.
    /// </summary>
    private IQueryable<DocumentEF> GetDateDifferenceConditionQuery(IQueryable<DocumentEF> query, DocumentTypeDataFilter documentFilter, List<AttributeDefinitionEF>? attributes)
    {
        if (attributes is null)
        {
            return query;
        }
        // Either lookup gives null when its ID is null. An ID not in the list gets a definition with
        // no system code, so its date is read from the document's attribute values. A side that
        // compares against today needs no definition, so its variable may stay null.
        var leftAttribute = attributes.FirstOrDefault(x => x.Id == documentFilter.LeftSubstractionAttributeId);
        var rightAttribute = attributes.FirstOrDefault(x => x.Id == documentFilter.RightSubstractionAttributeId);
        // The filter expressions read SystemAttributeCode from a side's definition whenever that
        // side's ID is set. That side therefore needs a non-null object here, even when the list
        // has no matching definition.
        if (documentFilter.LeftSubstractionAttributeId != null && leftAttribute is null)
        {
            leftAttribute = new AttributeDefinitionEF();
        }
        if (documentFilter.RightSubstractionAttributeId != null && rightAttribute is null)
        {
            rightAttribute = new AttributeDefinitionEF();
        }
        // Operator is matched as an exact string, so a value such as "=>" or "< " reaches no
        // branch and adds no filter.
        if (documentFilter.Operator == "=")
        {
            query = GetDateDifferenceEqualConditionQuery(query, documentFilter, leftAttribute, rightAttribute);
        }
        else if (documentFilter.Operator == "<")
        {
            query = GetDateDifferenceLessConditionQuery(query, documentFilter, leftAttribute, rightAttribute);
        }
        else if (documentFilter.Operator == ">")
        {
            query = GetDateDifferenceGreaterConditionQuery(query, documentFilter, leftAttribute, rightAttribute);
        }
        else if (documentFilter.Operator == "<=")
        {
            query = GetDateDifferenceLessOrEqualConditionQuery(query, documentFilter, leftAttribute, rightAttribute);
        }
        else if (documentFilter.Operator == ">=")
        {
            query = GetDateDifferenceGreaterOrEqualConditionQuery(query, documentFilter, leftAttribute, rightAttribute);
        }

        return query;
    }

    /// <summary>
    /// Handles three side combinations: ID against ID, ID against now, and now against ID. When
    /// neither ID is set, or both sides are "now", no branch matches and the query is returned
    /// without a filter.
    /// </summary>
    private IQueryable<DocumentEF> GetDateDifferenceEqualConditionQuery(IQueryable<DocumentEF> query, DocumentTypeDataFilter documentFilter, AttributeDefinitionEF? leftAttribute, AttributeDefinitionEF? rightAttribute)
    {
        if (documentFilter.LeftSubstractionAttributeId != null)
        {
            if (documentFilter.RightSubstractionAttributeId != null)
            {
                // A side counts as present when the document has an attribute value with that
                // definition ID, or when the definition has any system code; a document missing
                // either side is dropped. The date for a side comes from DateOfWriting, PostedDate
                // or ReceivedDate for the three known codes. Any other code, or no code, falls
                // through to the first matching attribute value's DateTimeValue. DateDiffDay(left,
                // right) counts midnight boundaries from left to right: day 10 at 23:00 to day 13
                // at 01:00 gives 3, so a ThresholdValue of 3 keeps the document.
                query = query.Where(x => (x.AttributeValues.Any(y => y.DefinitionId == documentFilter.LeftSubstractionAttributeId.Value)
                                    || leftAttribute.SystemAttributeCode != null) && 
                                        (x.AttributeValues.Any(y => y.DefinitionId == documentFilter.RightSubstractionAttributeId.Value) || rightAttribute.SystemAttributeCode != null)
                                        && EF.Functions.DateDiffDay(
                                            (leftAttribute.SystemAttributeCode == SystemAttributeCode.DocumentDateOfWriting ?
                                                    x.DateOfWriting : 
                                                    leftAttribute.SystemAttributeCode == SystemAttributeCode.DocumentPostedDate ?
                                                        x.PostedDate :
                                                        leftAttribute.SystemAttributeCode == SystemAttributeCode.DocumentReceivedDate ?
                                                            x.ReceivedDate :
                                                        x.AttributeValues.FirstOrDefault(y => y.DefinitionId == documentFilter.LeftSubstractionAttributeId.Value).DateTimeValue),
                                            (rightAttribute.SystemAttributeCode == SystemAttributeCode.DocumentDateOfWriting ?
                                                    x.DateOfWriting :
                                                    rightAttribute.SystemAttributeCode == SystemAttributeCode.DocumentPostedDate ?
                                                        x.PostedDate :
                                                        rightAttribute.SystemAttributeCode == SystemAttributeCode.DocumentReceivedDate ?
                                                            x.ReceivedDate :
                                                            x.AttributeValues.FirstOrDefault(y => y.DefinitionId == documentFilter.RightSubstractionAttributeId.Value).DateTimeValue))
                                        == documentFilter.ThresholdValue);
            }
            else if (documentFilter.RightSubstractionAttributeDateTimeNow != null)
            {
                // This test needs a non-null DateTimeValue on the left attribute value, unless the
                // definition has a system code, which is stricter than the Any used when both IDs
                // are set. The current time is the first argument, so the count runs from now to
                // the left date: five days ahead gives 5, and five days back gives -5. EF Core's
                // SQL Server provider turns DateTime.Now into the database server's current time.
                query = query.Where(x => (x.AttributeValues
                                        .FirstOrDefault(y => y.DefinitionId == documentFilter.LeftSubstractionAttributeId.Value).DateTimeValue != null || leftAttribute.SystemAttributeCode != null)
                                        && EF.Functions.DateDiffDay(DateTime.Now,
                                                (leftAttribute.SystemAttributeCode == SystemAttributeCode.DocumentDateOfWriting ? 
                                                x.DateOfWriting : 
                                                leftAttribute.SystemAttributeCode == SystemAttributeCode.DocumentPostedDate ? 
                                                    x.PostedDate : 
                                                    leftAttribute.SystemAttributeCode == SystemAttributeCode.DocumentReceivedDate ? 
                                                        x.ReceivedDate : 
                                                        x.AttributeValues.FirstOrDefault(y => y.DefinitionId == documentFilter.LeftSubstractionAttributeId.Value).DateTimeValue))
                                        == documentFilter.ThresholdValue);
            }
        }
        else if (documentFilter.LeftSubstractionAttributeDateTimeNow != null)
        {
            if (documentFilter.RightSubstractionAttributeId != null)
            {
                // Only rightAttribute is read here; leftAttribute may be null in this branch
                // because no left ID was set. The count runs from the right date to now, so a
                // right date four days in the past gives 4 and a future date gives a negative
                // count.
                query = query.Where(x => (x.AttributeValues.Any(y => y.DefinitionId == documentFilter.RightSubstractionAttributeId.Value) || rightAttribute.SystemAttributeCode != null)
                                        && EF.Functions.DateDiffDay(
                                        (rightAttribute.SystemAttributeCode == SystemAttributeCode.DocumentDateOfWriting ? 
                                        x.DateOfWriting : 
                                        rightAttribute.SystemAttributeCode == SystemAttributeCode.DocumentPostedDate ? 
                                        x.PostedDate : 
                                        rightAttribute.SystemAttributeCode == SystemAttributeCode.DocumentReceivedDate ? 
                                        x.ReceivedDate : x.AttributeValues.FirstOrDefault(y => y.DefinitionId == documentFilter.RightSubstractionAttributeId.Value).DateTimeValue),
                                        DateTime.Now)
                                        == documentFilter.ThresholdValue);
            }
        }

        return query;
    }

    /// <summary>
    /// Uses the same side combinations and date resolution as the equality builder, but keeps
    /// documents whose day count is strictly below ThresholdValue. With a threshold of 3, counts of
    /// 2, 0 or any negative number pass, and 3 does not.
    /// </summary>
    private IQueryable<DocumentEF> GetDateDifferenceLessConditionQuery(IQueryable<DocumentEF> query, DocumentTypeDataFilter documentFilter, AttributeDefinitionEF? leftAttribute, AttributeDefinitionEF? rightAttribute)
    {
        if (documentFilter.LeftSubstractionAttributeId != null)
        {
            if (documentFilter.RightSubstractionAttributeId != null)
            {
                // Example: left date on day 10 and right date on day 12 gives 2, which is below 3,
                // so the document is kept. A right date on day 8 gives -4, which is also kept, so
                // any right date before the left one meets a positive threshold.
                query = query.Where(x => (x.AttributeValues.Any(y => y.DefinitionId == documentFilter.LeftSubstractionAttributeId.Value)
                                    || leftAttribute.SystemAttributeCode != null) &&
                                        (x.AttributeValues.Any(y => y.DefinitionId == documentFilter.RightSubstractionAttributeId.Value)
                                         || rightAttribute.SystemAttributeCode != null) 
                                         && EF.Functions.DateDiffDay(
                                            (leftAttribute.SystemAttributeCode == SystemAttributeCode.DocumentDateOfWriting ?
                                                    x.DateOfWriting :
                                                    leftAttribute.SystemAttributeCode == SystemAttributeCode.DocumentPostedDate ?
                                                        x.PostedDate :
                                                        leftAttribute.SystemAttributeCode == SystemAttributeCode.DocumentReceivedDate ?
                                                            x.ReceivedDate :
                                                        x.AttributeValues.FirstOrDefault(y => y.DefinitionId == documentFilter.LeftSubstractionAttributeId.Value).DateTimeValue),
                                        (rightAttribute.SystemAttributeCode == SystemAttributeCode.DocumentDateOfWriting ?
                                                    x.DateOfWriting :
                                                    rightAttribute.SystemAttributeCode == SystemAttributeCode.DocumentPostedDate ?
                                                        x.PostedDate :
                                                        rightAttribute.SystemAttributeCode == SystemAttributeCode.DocumentReceivedDate ?
                                                            x.ReceivedDate :
                                                        x.AttributeValues.FirstOrDefault(y => y.DefinitionId == documentFilter.RightSubstractionAttributeId.Value)
                                                            .DateTimeValue)) 
                                        < documentFilter.ThresholdValue);
            }
            else if (documentFilter.RightSubstractionAttributeDateTimeNow != null)
            {
                // The count runs from now to the left date. With a threshold of 0, only documents
                // whose left date is before today pass, because those give negative counts.
                query = query.Where(x => (x.AttributeValues.FirstOrDefault(y => y.DefinitionId == documentFilter.LeftSubstractionAttributeId.Value).DateTimeValue != null || leftAttribute.SystemAttributeCode != null)
                                    && EF.Functions.DateDiffDay(DateTime.Now,
                                        (leftAttribute.SystemAttributeCode == SystemAttributeCode.DocumentDateOfWriting
                                        ? x.DateOfWriting : leftAttribute.SystemAttributeCode == SystemAttributeCode.DocumentPostedDate
                                        ? x.PostedDate : leftAttribute.SystemAttributeCode == SystemAttributeCode.DocumentReceivedDate
                                        ? x.ReceivedDate : x.AttributeValues.FirstOrDefault(y => y.DefinitionId == documentFilter.LeftSubstractionAttributeId.Value).DateTimeValue))
                                        < documentFilter.ThresholdValue);
            }
        }
        else if (documentFilter.LeftSubstractionAttributeDateTimeNow != null)
        {
            if (documentFilter.RightSubstractionAttributeId != null)
            {
                // The count runs from the right date to now. With a threshold of 7, documents
                // whose right date is fewer than seven day boundaries back pass. Documents with a
                // future right date also pass, because their count is negative.
                query = query.Where(x => (x.AttributeValues.Any(y => y.DefinitionId == documentFilter.RightSubstractionAttributeId.Value) || rightAttribute.SystemAttributeCode != null)
                                    && EF.Functions.DateDiffDay((rightAttribute.SystemAttributeCode == SystemAttributeCode.DocumentDateOfWriting
                                                             ? x.DateOfWriting : rightAttribute.SystemAttributeCode == SystemAttributeCode.DocumentPostedDate
                                                             ? x.PostedDate : rightAttribute.SystemAttributeCode == SystemAttributeCode.DocumentReceivedDate
                                                             ? x.ReceivedDate : x.AttributeValues.FirstOrDefault(y => y.DefinitionId == documentFilter.RightSubstractionAttributeId.Value).DateTimeValue),
                        DateTime.Now)
                                        < documentFilter.ThresholdValue);
            }
        }

        return query;
    }

    /// <summary>
    /// Uses the same side combinations and date resolution as the other builders, but keeps only
    /// documents whose day count is strictly above ThresholdValue. With a threshold of 3, a count
    /// of 4 passes and 3 does not.
    /// </summary>
    private IQueryable<DocumentEF> GetDateDifferenceGreaterConditionQuery(IQueryable<DocumentEF> query, DocumentTypeDataFilter documentFilter, AttributeDefinitionEF? leftAttribute, AttributeDefinitionEF? rightAttribute)
    {
        if (documentFilter.LeftSubstractionAttributeId != null)
        {
            if (documentFilter.RightSubstractionAttributeId != null)
            {
                // Example: left date on day 1 and right date on day 10 gives 9, which is above 3,
                // so the document is kept. A right date earlier than the left gives a negative
                // count, which never passes a threshold of zero or more.
                query = query.Where(x => (x.AttributeValues.Any(y => y.DefinitionId == documentFilter.LeftSubstractionAttributeId.Value) || leftAttribute.SystemAttributeCode != null) 
                    && (x.AttributeValues.Any(y => y.DefinitionId == documentFilter.RightSubstractionAttributeId.Value) || rightAttribute.SystemAttributeCode != null) 
                    && EF.Functions.DateDiffDay(
                        (leftAttribute.SystemAttributeCode == SystemAttributeCode.DocumentDateOfWriting 
                        ? x.DateOfWriting : leftAttribute.SystemAttributeCode == SystemAttributeCode.DocumentPostedDate 
                        ? x.PostedDate : leftAttribute.SystemAttributeCode == SystemAttributeCode.DocumentReceivedDate 
                        ? x.ReceivedDate : x.AttributeValues.FirstOrDefault(y => y.DefinitionId == documentFilter.LeftSubstractionAttributeId.Value).DateTimeValue),
                        (rightAttribute.SystemAttributeCode == SystemAttributeCode.DocumentDateOfWriting 
                        ? x.DateOfWriting : rightAttribute.SystemAttributeCode == SystemAttributeCode.DocumentPostedDate 
                        ? x.PostedDate : rightAttribute.SystemAttributeCode == SystemAttributeCode.DocumentReceivedDate 
                        ? x.ReceivedDate : x.AttributeValues.FirstOrDefault(y => y.DefinitionId == documentFilter.RightSubstractionAttributeId.Value).DateTimeValue)) 
                        > documentFilter.ThresholdValue);
            }
            else if (documentFilter.RightSubstractionAttributeDateTimeNow != null)
            {
                // The count runs from now to the left date. With a threshold of 30, only documents
                // whose left date is more than thirty days ahead of the current time are kept.
                query = query.Where(x => (x.AttributeValues.FirstOrDefault(y => y.DefinitionId == documentFilter.LeftSubstractionAttributeId.Value).DateTimeValue != null || leftAttribute.SystemAttributeCode != null) 
                    && EF.Functions.DateDiffDay(
                        DateTime.Now, (leftAttribute.SystemAttributeCode == SystemAttributeCode.DocumentDateOfWriting 
                        ? x.DateOfWriting : leftAttribute.SystemAttributeCode == SystemAttributeCode.DocumentPostedDate 
                        ? x.PostedDate : leftAttribute.SystemAttributeCode == SystemAttributeCode.DocumentReceivedDate 
                        ? x.ReceivedDate : x.AttributeValues.FirstOrDefault(y => y.DefinitionId == documentFilter.LeftSubstractionAttributeId.Value).DateTimeValue)) 
                        > documentFilter.ThresholdValue);
            }
        }
        else if (documentFilter.LeftSubstractionAttributeDateTimeNow != null)
        {
            if (documentFilter.RightSubstractionAttributeId != null)
            {
                // The count runs from the right date to now. With a threshold of 30, a document
                // whose right date is 31 day boundaries in the past gives 31 and is kept, while
                // one exactly 30 days back is dropped.
                query = query.Where(x => (x.AttributeValues.Any(y => y.DefinitionId == documentFilter.RightSubstractionAttributeId.Value) || rightAttribute.SystemAttributeCode != null) 
                    && EF.Functions.DateDiffDay
                        ((rightAttribute.SystemAttributeCode == SystemAttributeCode.DocumentDateOfWriting 
                        ? x.DateOfWriting : rightAttribute.SystemAttributeCode == SystemAttributeCode.DocumentPostedDate 
                        ? x.PostedDate : rightAttribute.SystemAttributeCode == SystemAttributeCode.DocumentReceivedDate 
                        ? x.ReceivedDate : x.AttributeValues.FirstOrDefault(y => y.DefinitionId == documentFilter.RightSubstractionAttributeId.Value).DateTimeValue), 
                            DateTime.Now) 
                    > documentFilter.ThresholdValue);
            }

        }

        return query;
    }

}
