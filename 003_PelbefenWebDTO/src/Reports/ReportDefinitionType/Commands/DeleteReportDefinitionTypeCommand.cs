/*
 * Deletes a report definition type, using DeleteCommand's inputs only.
 */
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.Reports.ReportDefinitionType.Commands;

public class DeleteReportDefinitionTypeCommand : DeleteCommand
{
}
