/*
 * Holds one generated protocol for the protocol grids. It is copied from a ProtocolDto, and the
 * creation date is converted to local time.
 */
using Pelbefen.Web.DTO.CMDB.Protocol;
using System;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.AssetManagement.Protocol
{
    public class ProtocolVM : ModalContentVM
    {
        public ProtocolVM()
        {
        }

        /// <summary>
        /// ModalContentVM is used through its parameterless constructor here, unlike the definition
        /// models, which pass a view path.
        /// </summary>
        public ProtocolVM(ProtocolDto dto)
        {
            Id = dto.Id;
            FileId = dto.FileId;
            FileName = dto.FileName;
            Type = dto.Type;
            Name = dto.Name;
            // ToLocalTime uses the server's time zone. ConfirmationDate is copied as it is,
            // without conversion.
            CreatedDate = dto.CreatedDate.ToLocalTime();
            OrderIndex = dto.OrderIndex;
            ConfirmationDate = dto.ConfirmationDate;
            ConfirmationByFullName = dto.ConfirmationByFullName;
            PersonFullName = dto.PersonFullName;
        }

        public Guid? Id { get; set; }

        [Display(Name = "FileName")]
        public string FileName { get; set; }

        public Guid FileId { get; set; }

        /// <summary>
        /// Type is kept as an int, not as a ProtocolType.
        /// </summary>
        public int Type { get; set; }

        [Display(Name = "Name")]
        public string Name { get; set; }

        [Display(Name = "Created date")]
        public DateTime CreatedDate { get; set; }

        [Display(Name = "Position")]
        public int OrderIndex { get; set; }

        [Display(Name = "Confirmation date")]
        public DateTime? ConfirmationDate { get; set; }

        [Display(Name = "Confirmation by")]
        public string ConfirmationByFullName { get; set; }

        [Display(Name = "Person")]
        public string PersonFullName { get; set; }
    }
}
