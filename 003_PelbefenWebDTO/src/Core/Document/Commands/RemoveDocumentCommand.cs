using Pelbefen.Web.DTO.Common.Commands;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.DTO.Core.Document.Commands
{
    /// <summary>
    /// RemoveDocumentCommand
    /// </summary>
    public class RemoveDocumentCommand : DeleteCommand { }
}
