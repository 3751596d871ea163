/*
 * Marks a view model that carries a SelectAttachmentsVM for file uploads.
 */
using Pelbefen.Web.Console.Models.Others;
namespace Pelbefen.Web.Console.Models.Common
{
    public interface IFileUploadVM
    {
        SelectAttachmentsVM FileUpload { get; set; }
    }
}
