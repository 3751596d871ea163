/*
 * Deletes a report definition, taking all its inputs from DeleteCommand.
 */
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.Reports.ReportDefinition.Commands;

public class RemoveReportDefinitionCommand : DeleteCommand
{

}
