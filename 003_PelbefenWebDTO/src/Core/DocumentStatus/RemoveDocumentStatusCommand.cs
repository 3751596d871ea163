/*
 * Delete command for a document status, adding nothing to DeleteCommand.
 */
using Pelbefen.Web.DTO.Common.Commands;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.DTO.Core.DocumentStatus
{
    public class RemoveDocumentStatusCommand : DeleteCommand { }
}
