/*
 * Copies reservation data held as issue attribute values onto the matching fields of each issue.
 * It resolves the attribute ids of the all-day flag, the reservation date, the start and the end
 * by system code, then loads every attribute value for each. For each value that has a parent, it
 * loads that issue by id and overwrites the issue's field when the value is set and differs. The
 * four loops work the same way on different fields, and a single commit at the end follows all of
 * them.
 */
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Context;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

public class AttributeIssueForReservationDataSeeder : IDataSeeder
{
    public async Task SeedDataAsync(DAOContext context)
    {
        // Each id feeds GetAllForAttributeDefinition through .Value, so all four system codes must
        // resolve to an id.
        var attributeAllDayReservation = await context.AttributeDefinitionDAORepository.GetAttributeIdBySystemCode(Shared.SystemAttributeCode.IssueAllDayReservation);
        var attributeReservationDate = await context.AttributeDefinitionDAORepository.GetAttributeIdBySystemCode(Shared.SystemAttributeCode.IssueReservationDate);
        var attributeReservationFrom = await context.AttributeDefinitionDAORepository.GetAttributeIdBySystemCode(Shared.SystemAttributeCode.IssueReservationFrom);
        var attributeReservationTo = await context.AttributeDefinitionDAORepository.GetAttributeIdBySystemCode(Shared.SystemAttributeCode.IssueReservationTo);

        var allDayAttributeValues = context.IssueAttributeValue.GetAllForAttributeDefinition(attributeAllDayReservation.Value).Result.Data;
        var dayAttributeValues = context.IssueAttributeValue.GetAllForAttributeDefinition(attributeReservationDate.Value).Result.Data;
        var fromAttributeValues = context.IssueAttributeValue.GetAllForAttributeDefinition(attributeReservationFrom.Value).Result.Data;
        var toAttributeValues = context.IssueAttributeValue.GetAllForAttributeDefinition(attributeReservationTo.Value).Result.Data;

        foreach (var item in allDayAttributeValues)
            if (item.Parent != null)
            {
                var parent = context.IssueRepository.EFContext.Where(x => x.Id == item.Parent.Id).FirstOrDefault();
                // A null BitValue leaves the issue unchanged. For example, a value of true on an
                // issue whose IssueAllDayReservation is false sets the field to true, while equal
                // values cause no write.
                if (parent != null && item.BitValue!=null && item.BitValue != parent.IssueAllDayReservation)
                {
                    parent.IssueAllDayReservation = item.BitValue.Value;
                }
            }

        foreach (var item in dayAttributeValues)
            if (item.Parent != null)
            {
                var parent = context.IssueRepository.EFContext.Where(x => x.Id == item.Parent.Id).FirstOrDefault();
                // The same rule applies to the three date loops: only a non-null DateTimeValue
                // that differs from the issue's field is copied.
                if (parent != null && item.DateTimeValue != null && (parent.IssueReservationDate != item.DateTimeValue.Value))
                    parent.IssueReservationDate = item.DateTimeValue.Value;
            }

        foreach (var item in fromAttributeValues)
            if (item.Parent != null)
            {
                var parent = context.IssueRepository.EFContext.Where(x => x.Id == item.Parent.Id).FirstOrDefault();
                if (parent != null && item.DateTimeValue != null && (parent.IssueReservationFrom != item.DateTimeValue.Value))
                    parent.IssueReservationFrom = item.DateTimeValue.Value;
            }

        foreach (var item in toAttributeValues)
            if (item.Parent != null)
            {
                var parent = context.IssueRepository.EFContext.Where(x => x.Id == item.Parent.Id).FirstOrDefault();
                if (parent != null && item.DateTimeValue != null && (parent.IssueReservationTo != item.DateTimeValue.Value))
                    parent.IssueReservationTo = item.DateTimeValue.Value;
            }

        // CommitAsync runs once, after all four loops have updated the loaded issues.
        await context.CommitAsync();
    }
}
