/*
 * Empty DeleteCommand subclass for removing processing activities record entries.
 */
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.Settings.ProcessingActivitiesRecord.Commands;

public class DeleteProcessingActivitiesRecordCommand : DeleteCommand
{
}
