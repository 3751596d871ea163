/*
 * Creates a report definition type, adding no fields beyond those of CreateCommand.
 */
using Pelbefen.Shared;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Settings.Translation;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.DTO.Reports.ReportDefinitionType.Commands;

public class CreateReportDefinitionTypeCommand : CreateCommand
{
}
