/*
 * MediatR request that takes a Guid file reference and resolves to a result holding a string
 * FileId and a FileName.
 */
using MediatR;
using System;

namespace Pelbefen.Web.DTO.AI.ChatGPT.Commands
{
    public class UploadFileForFileTuneCommandResult
    {
        public string FileId { get; set; }
        public string FileName { get; set; }
    }

    public class UploadFileForFileTuneCommand: IRequest<UploadFileForFileTuneCommandResult>
    {
        public Guid FileId { get; set; }
    }

}
