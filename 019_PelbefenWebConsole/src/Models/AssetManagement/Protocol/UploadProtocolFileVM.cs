/*
 * Names the protocol and the language for an uploaded protocol file.
 */
using Pelbefen.Shared;
using System;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.AssetManagement.Protocol
{
    public class UploadProtocolFileVM
    {
        public Guid ProtocolId { get; set; }

        public LanguageCode LanguageCode { get; set; }
    }
}
