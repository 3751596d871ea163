/*
 * Holds three summary counts for a document report: persons, families and passenger cards. It has
 * no grouping key of its own.
 */
using Pelbefen.Shared;
using Pelbefen.Web.DTO.Common;

namespace Pelbefen.Web.DTO.Reports.ReportData;

public class DocumentLanveNoSummaryDataDto : BaseDto
{
    public DocumentLanveNoSummaryDataDto()
    {

    }

    public int PersonCount { get; set; }
    public int FamilyCount { get; set; }
    public int PassengerCardCount { get; set; }
}
