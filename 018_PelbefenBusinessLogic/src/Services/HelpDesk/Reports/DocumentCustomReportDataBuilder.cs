/*
 * Produces a single-row summary for a document report: documents visible under the caller's
 * data-access levels are counted, along with distinct position numbers and expiration values whose
 * year is the current year or later. The expiration attribute definition must exist, or the method
 * throws before anything is counted.
 */
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.Reports.ReportData;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.Reports;

public class DocumentCustomReportDataBuilder
{
    private readonly DAOContext _context;
    private readonly UserConditionalGroupService _conditionalService;

    public DocumentCustomReportDataBuilder(DAOContext context, UserConditionalGroupService conditionalService)
    {
        _context = context;
        _conditionalService = conditionalService;
    }
    
    public async Task<List<DocumentLanveNoSummaryDataDto>> DocumentLanveNoSummaryReportData(DataQuery dataQuery)
    {
        var dataLevels = await _conditionalService.GetDocumentDataAccessLevel();
        var data = await _context.DocumentRepository.GetForReport(dataQuery,dataLevels);

        var attributeId = await _context.AttributeDefinitionDAORepository.GetAttributeIdByName("DocumentExpirationDateTicket");
        if (!attributeId.HasValue)
            throw new Exception("Attribute 'DocumentExpirationDateTicket' was not found");

        var expirationDates = _context.DocumentAttributeValueRepository.GetStringValuesForDefinitionId(attributeId.Value);
        var passengerCardCount = 0;
        expirationDates.ForEach(value =>
        {
            // A value that fails to parse leaves year at 0 and is skipped; for example in 2025 the
            // values "2030", "x" and "2020" give a count of 1.
            int.TryParse(value, out var year);
            if (year == 0) return;
            if (year >= DateTime.UtcNow.Year)
                passengerCardCount++;
        });
        
        // FamilyCount ignores null position numbers, so rows with 5, 5, 7 and null give 2.
        return new List<DocumentLanveNoSummaryDataDto>
        {
            new DocumentLanveNoSummaryDataDto { PersonCount = data.Count, FamilyCount = data.Where(x=> x.PositionNumber != null).DistinctBy(x=> x.PositionNumber).Count(), PassengerCardCount = passengerCardCount}
        };
    }
}
