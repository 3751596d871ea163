/*
 * Read model of a stored protocol: file name and Guid, a numeric Type defaulting to 0, optional
 * name, creation time, order, optional confirmation time and confirmer name, parameter text and
 * person name.
 */
using Pelbefen.Web.DTO.Common;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.DTO.CMDB.Protocol
{
    public class ProtocolDto : BaseDto
    {
        public Guid? Id { get; set; }
        public string FileName { get; set; }
        public Guid FileId { get; set; }
        public int Type { get; set; } = 0;
        public string? Name { get; set; }
        public DateTime CreatedDate { get; set; }
        public int OrderIndex { get; set; } = 0;
        public DateTime? ConfirmationDate { get; set; }
        public string? ConfirmationByFullName { get; set; }
        public string? ProtocolParameters { get; set; }
        public string? PersonFullName { get; set; }
    }
}
