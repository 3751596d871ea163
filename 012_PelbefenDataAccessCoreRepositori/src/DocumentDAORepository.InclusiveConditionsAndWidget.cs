/*
 * Builds day-difference filters on the document query and assembles a per-document attribute
 * widget. Both filter methods take an IQueryable<DocumentEF> and the filter and append Where
 * clauses. Which clauses they add depends on which left/right attribute ids and "DateTimeNow"
 * markers are set. They return the composed query without running it, and EF.Functions.DateDiffDay
 * is translated to SQL. Each side resolves to a built-in document date column when its attribute
 * definition carries a matching SystemAttributeCode, otherwise to the DateTimeValue of the
 * document's attribute value with that definition id. The widget method does two no-tracking reads
 * and formats values to strings in memory.
 */
using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.Core.Documents;
using Pelbefen.Shared;
using Pelbefen.Shared.DataFilters;
using Pelbefen.Utilities;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.Core.Document;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace Pelbefen.DataAccess.Core.Repositories;

public partial class DocumentDAORepository : CRUDDAORepository<Domain.Entities.Core.Documents.Document, DocumentEF>
{

    /// <summary>
    /// Keeps documents whose day difference is at most ThresholdValue; the three blocks are
    /// independent ifs, so setting a left id together with both a right id and the right "now"
    /// marker ANDs two clauses onto the query. With no combination set, the query comes back
    /// unchanged.
    /// </summary>
    private IQueryable<DocumentEF> GetDateDifferenceLessOrEqualConditionQuery(IQueryable<DocumentEF> query, DocumentTypeDataFilter documentFilter, AttributeDefinitionEF leftAttribute, AttributeDefinitionEF rightAttribute)
    {
        if (documentFilter.LeftSubstractionAttributeId != null)
        {
            if (documentFilter.RightSubstractionAttributeId != null)
            {
                // DateDiffDay(start, end) counts day boundaries from the left date to the right
                // date, so a left date on day 10 and a right date on day 13 give 3, kept when
                // ThresholdValue is 3 or more. The SystemAttributeCode tests read only the passed
                // definitions, not the row, so every document takes the same branch. The Any
                // checks drop documents lacking a custom value for a side, unless that side is a
                // system date column.
                query = query.Where(x => (x.AttributeValues.Any(y => y.DefinitionId == documentFilter.LeftSubstractionAttributeId.Value) || leftAttribute.SystemAttributeCode != null) && (x.AttributeValues.Any(y => y.DefinitionId == documentFilter.RightSubstractionAttributeId.Value) || rightAttribute.SystemAttributeCode != null) && EF.Functions.DateDiffDay(
                leftAttribute.SystemAttributeCode == SystemAttributeCode.DocumentDateOfWriting
                    ? x.DateOfWriting
                    : leftAttribute.SystemAttributeCode == SystemAttributeCode.DocumentPostedDate
                    ? x.PostedDate
                    : leftAttribute.SystemAttributeCode == SystemAttributeCode.DocumentReceivedDate
                    ? x.ReceivedDate
                    : x.AttributeValues.FirstOrDefault(y => y.DefinitionId == documentFilter.LeftSubstractionAttributeId.Value)!.DateTimeValue,
                rightAttribute.SystemAttributeCode == SystemAttributeCode.DocumentDateOfWriting
                    ? x.DateOfWriting
                    : rightAttribute.SystemAttributeCode == SystemAttributeCode.DocumentPostedDate
                    ? x.PostedDate
                    : rightAttribute.SystemAttributeCode == SystemAttributeCode.DocumentReceivedDate
                    ? x.ReceivedDate
                    : x.AttributeValues.FirstOrDefault(y => y.DefinitionId == documentFilter.RightSubstractionAttributeId.Value)!.DateTimeValue
                    ) <= documentFilter.ThresholdValue);
            }
        }

        // Pairs the left attribute with the current time on the right side.
        if (documentFilter.LeftSubstractionAttributeId != null)
        {
            if (documentFilter.RightSubstractionAttributeDateTimeNow != null)
            {
                // Unlike the pair case, this presence check requires the matching value's
                // DateTimeValue itself to be non-null, not just the row to exist. The difference
                // runs from DateTime.Now to the left date, so a left date five days in the past
                // yields -5.
                query = query.Where(x => (x.AttributeValues.FirstOrDefault(y => y.DefinitionId == documentFilter.LeftSubstractionAttributeId.Value)!.DateTimeValue != null || leftAttribute.SystemAttributeCode != null) && EF.Functions.DateDiffDay(
                    DateTime.Now,
                    leftAttribute.SystemAttributeCode == SystemAttributeCode.DocumentDateOfWriting
                        ? x.DateOfWriting
                        : leftAttribute.SystemAttributeCode == SystemAttributeCode.DocumentPostedDate
                        ? x.PostedDate
                        : leftAttribute.SystemAttributeCode == SystemAttributeCode.DocumentReceivedDate
                        ? x.ReceivedDate
                        : x.AttributeValues.FirstOrDefault(y => y.DefinitionId == documentFilter.LeftSubstractionAttributeId.Value)!.DateTimeValue
                    ) <= documentFilter.ThresholdValue);
            }
        }


        // Pairs the current time on the left side with the right attribute; only the Any existence
        // check guards the right custom value.
        if (documentFilter.LeftSubstractionAttributeDateTimeNow != null)
        {
            if (documentFilter.RightSubstractionAttributeId != null)
            {
                // The difference runs from the right date to DateTime.Now, so a right date five
                // days in the past yields 5.
                query = query.Where(x => (x.AttributeValues.Any(y => y.DefinitionId == documentFilter.RightSubstractionAttributeId.Value) || rightAttribute.SystemAttributeCode != null) && EF.Functions.DateDiffDay(
                rightAttribute.SystemAttributeCode == SystemAttributeCode.DocumentDateOfWriting
                    ? x.DateOfWriting
                    : rightAttribute.SystemAttributeCode == SystemAttributeCode.DocumentPostedDate
                    ? x.PostedDate
                    : rightAttribute.SystemAttributeCode == SystemAttributeCode.DocumentReceivedDate
                    ? x.ReceivedDate
                    : x.AttributeValues.FirstOrDefault(y => y.DefinitionId == documentFilter.RightSubstractionAttributeId.Value)!.DateTimeValue,
                DateTime.Now
                    ) <= documentFilter.ThresholdValue);
            }
        }

        // Still an unexecuted query; callers can keep composing or materialize it.
        return query;
    }
    /// <summary>
    /// Mirror of the less-or-equal builder with the comparison flipped to &gt;= ThresholdValue. The
    /// three independent blocks, presence checks and argument orders are the same, so the same
    /// combinations AND together.
    /// </summary>
    private IQueryable<DocumentEF> GetDateDifferenceGreaterOrEqualConditionQuery(IQueryable<DocumentEF> query, DocumentTypeDataFilter documentFilter, AttributeDefinitionEF leftAttribute, AttributeDefinitionEF rightAttribute)
    {
        if (documentFilter.LeftSubstractionAttributeId != null)
        {
            if (documentFilter.RightSubstractionAttributeId != null)
            {
                // A left date on day 10 and a right date on day 13 give 3, kept when
                // ThresholdValue is 3 or lower.
                query = query.Where(x => (x.AttributeValues.Any(y => y.DefinitionId == documentFilter.LeftSubstractionAttributeId.Value) || leftAttribute.SystemAttributeCode != null) && (x.AttributeValues.Any(y => y.DefinitionId == documentFilter.RightSubstractionAttributeId.Value) || rightAttribute.SystemAttributeCode != null) && EF.Functions.DateDiffDay(
                leftAttribute.SystemAttributeCode == SystemAttributeCode.DocumentDateOfWriting
                    ? x.DateOfWriting
                    : leftAttribute.SystemAttributeCode == SystemAttributeCode.DocumentPostedDate
                    ? x.PostedDate
                    : leftAttribute.SystemAttributeCode == SystemAttributeCode.DocumentReceivedDate
                    ? x.ReceivedDate
                    : x.AttributeValues.FirstOrDefault(y => y.DefinitionId == documentFilter.LeftSubstractionAttributeId.Value)!.DateTimeValue,
                rightAttribute.SystemAttributeCode == SystemAttributeCode.DocumentDateOfWriting
                    ? x.DateOfWriting
                    : rightAttribute.SystemAttributeCode == SystemAttributeCode.DocumentPostedDate
                    ? x.PostedDate
                    : rightAttribute.SystemAttributeCode == SystemAttributeCode.DocumentReceivedDate
                    ? x.ReceivedDate
                    : x.AttributeValues.FirstOrDefault(y => y.DefinitionId == documentFilter.RightSubstractionAttributeId.Value)!.DateTimeValue
                    ) >= documentFilter.ThresholdValue);
            }
        }

        if (documentFilter.LeftSubstractionAttributeId != null)
        {
            if (documentFilter.RightSubstractionAttributeDateTimeNow != null)
            {
                // Days run from now to the left date here as well, so past left dates produce
                // negative counts that pass only non-positive thresholds.
                query = query.Where(x => (x.AttributeValues.FirstOrDefault(y => y.DefinitionId == documentFilter.LeftSubstractionAttributeId.Value)!.DateTimeValue != null || leftAttribute.SystemAttributeCode != null) && EF.Functions.DateDiffDay(
                    DateTime.Now,
                    leftAttribute.SystemAttributeCode == SystemAttributeCode.DocumentDateOfWriting
                        ? x.DateOfWriting
                        : leftAttribute.SystemAttributeCode == SystemAttributeCode.DocumentPostedDate
                        ? x.PostedDate
                        : leftAttribute.SystemAttributeCode == SystemAttributeCode.DocumentReceivedDate
                        ? x.ReceivedDate
                        : x.AttributeValues.FirstOrDefault(y => y.DefinitionId == documentFilter.LeftSubstractionAttributeId.Value)!.DateTimeValue
                    ) >= documentFilter.ThresholdValue);
            }
        }


        if (documentFilter.LeftSubstractionAttributeDateTimeNow != null)
        {
            if (documentFilter.RightSubstractionAttributeId != null)
            {
                // Days run from the right date to now, so a right date eight days ago gives 8,
                // kept when ThresholdValue is 8 or less.
                query = query.Where(x => (x.AttributeValues.Any(y => y.DefinitionId == documentFilter.RightSubstractionAttributeId.Value) || rightAttribute.SystemAttributeCode != null) && EF.Functions.DateDiffDay(
                rightAttribute.SystemAttributeCode == SystemAttributeCode.DocumentDateOfWriting
                    ? x.DateOfWriting
                    : rightAttribute.SystemAttributeCode == SystemAttributeCode.DocumentPostedDate
                    ? x.PostedDate
                    : rightAttribute.SystemAttributeCode == SystemAttributeCode.DocumentReceivedDate
                    ? x.ReceivedDate
                    : x.AttributeValues.FirstOrDefault(y => y.DefinitionId == documentFilter.RightSubstractionAttributeId.Value)!.DateTimeValue,
                DateTime.Now
                    ) >= documentFilter.ThresholdValue);
            }
        }

        return query;
    }


    /// <summary>
    /// The document's attribute values (label and display text, in attribute order) for its
    /// widget; active while the document is neither removed nor invalid. An unknown id gives an
    /// empty widget.
    /// </summary>
    public async Task<DataAccessResult<DocumentWidgetAttributeDto>> GetDocumentAttributeWidget(Guid documentId)
    {
        // Read once and captured by the projection below, so the label lookup uses the context's
        // current user language.
        var language = _context.UserLanguage;
        // Projects only the three columns needed for the existence check and the IsActive flag.
        var document = await _context.Set<DocumentEF>().AsNoTracking()
            .Where(x => x.Id == documentId)
            .Select(x => new { x.Id, x.RemovedDate, x.InValid })
            .FirstOrDefaultAsync();

        var result = new DocumentWidgetAttributeDto();
        // An unknown id returns the freshly constructed DTO, with Id and IsActive left at their
        // defaults and Attributes as the DTO initializes it.
        if (document == null)
        {
            return new DataAccessResult<DocumentWidgetAttributeDto>(result);
        }

        // Values are matched by ParentId and sorted by OrderIndex in the database. The label uses
        // the entry in the user's language and falls back to the definition Name. Dictionary
        // values prefer FullPathValue over Value.
        var values = await _context.DocumentAttributeValues.AsNoTracking()
            .Where(x => x.ParentId == documentId)
            .OrderBy(x => x.OrderIndex)
            .Select(x => new
            {
                Label = x.Definition.Label.Entries.Where(e => e.LanguageCode == language).Select(e => e.Text).FirstOrDefault() ?? x.Definition.Name,
                x.DataType,
                x.BitValue,
                x.DateTimeValue,
                x.NumericValue,
                x.DecimalValue,
                x.StringValue,
                Dictionary = x.DictionaryValue != null ? (x.DictionaryValue.FullPathValue ?? x.DictionaryValue.Value) : null,
            })
            .ToListAsync();

        result.Id = document.Id;
        // Both conditions are needed: a document with a RemovedDate, or one flagged InValid, is
        // reported inactive.
        result.IsActive = document.RemovedDate == null && !document.InValid;
        // Formatting happens after ToListAsync, so the switch and ToString calls run in memory
        // rather than in SQL. Numeric and Decimal use the invariant culture, so 1234.5 prints as
        // "1234.5" whatever the server culture is. Types not listed fall back to StringValue, and
        // a null result becomes an empty string.
        result.Attributes = values.Select(x => new DocumentWidgetAttributeValueDto
        {
            Label = x.Label,
            Value = x.DataType switch
            {
                AttributeDataType.Bit => x.BitValue?.ToString(),
                AttributeDataType.DateTime => x.DateTimeValue?.ToString("yyyy-MM-dd HH:mm"),
                AttributeDataType.Numeric => x.NumericValue?.ToString(System.Globalization.CultureInfo.InvariantCulture),
                AttributeDataType.Decimal => x.DecimalValue?.ToString(System.Globalization.CultureInfo.InvariantCulture),
                AttributeDataType.DictionaryReference or AttributeDataType.DictionaryValue => x.Dictionary,
                _ => x.StringValue
            } ?? string.Empty
        }).ToList();

        // Both the found and the not-found paths return a DataAccessResult carrying a DTO rather
        // than signalling an error.
        return new DataAccessResult<DocumentWidgetAttributeDto>(result);
    }
}
