/*
 * Deletion request for a data file import, with no extra fields.
 */
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.Core.DataFileImport.Commands;

public class DeleteDataFileImportCommand : DeleteCommand
{
}
