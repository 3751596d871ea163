/*
 * Backs the modal that edits a protocol definition and turns it into create or update commands.
 * The DTO constructor unpacks the serialized ProtocolParameters string into the two signature
 * stamp coordinates. GetCreateProtocolCommand and GetUpdateProtocolCommand pack those coordinates
 * back into a ProtocolParameters string. All three constructors open the same editable view; the
 * DataType overload only presets the data type for a new definition.
 */
using Microsoft.Extensions.Primitives;
using Pelbefen.Domain.Entities.AssetManagement.Protocols;
using Pelbefen.Shared.AssetManagement;
using Pelbefen.Web.DTO.CMDB.Protocol;
using Pelbefen.Web.DTO.CMDB.Protocol.Commands;
using System;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.AssetManagement.Protocol
{
    public class ProtocolDefinitionVM : ModalContentVM
    {
        public ProtocolDefinitionVM() : base("ProtocolDefinitions/EditableProtocolDefinitionView")
        {
        }

        /// <summary>
        /// Used to start a new definition whose data type is already fixed.
        /// </summary>
        public ProtocolDefinitionVM(ProtocolDataType protocolDataType) : base("ProtocolDefinitions/EditableProtocolDefinitionView")
        {
            DataType = protocolDataType;
        }

        public ProtocolDefinitionVM(ProtocolDefinitionDto dto) : base("ProtocolDefinitions/EditableProtocolDefinitionView")
        {
            this.Id = dto.Id;
            this.Name = dto.Name;
            this.Description = dto.Description;
            this.Type = dto.Type;
            this.DataType = dto.DataType;
            this.ReportFileId = dto.ReportFileId;
            this.Mask = dto.Mask;
            this.AutoNumber = dto.AutoNumber;
            this.OrderIndex = dto.OrderIndex;
            // The DTO holds the parameters as one string, and ProtocolParameters parses it. Only
            // the X and Y stamp positions go into this model.
            ProtocolParameters protocolParameters = new ProtocolParameters(dto.ProtocolParameters);
            this.SignatureStampPositionX = protocolParameters.SignatureStampPositionX;
            this.SignatureStampPositionY = protocolParameters.SignatureStampPositionY;
        }

        public Guid? Id { get; set; }

        /// <summary>
        /// The data annotations limit Name to 255 characters and make it required, limit
        /// Description to 1024 characters and limit Mask to 255. These limits apply at model
        /// validation, not in the command builders below.
        /// </summary>
        [Display(Name = "Name")]
        [Required(ErrorMessage = "Name is required!")]
        [MaxLength(255, ErrorMessage = "Name shouldn't have more than 255 characters!")]
        public string Name { get; set; }

        [Display(Name = "Description")]
        [MaxLength(1024, ErrorMessage = "Description shouldn't have more than 1024 characters!")]
        public string Description { get; set; }

        [Display(Name = "Type")]
        public ProtocolType Type { get; set; }

        public ProtocolDataType DataType { get; set; }

        public Guid? ReportFileId { get; set; }

        [Display(Name = "Mask")]
        [MaxLength(255, ErrorMessage = "Mask shouldn't have more than 255 characters!")]
        public string Mask { get; set; }

        /// <summary>
        /// A null coordinate stays null when it is packed back into ProtocolParameters.
        /// </summary>
        public float? SignatureStampPositionX { get; set; }

        public float? SignatureStampPositionY { get; set; }

        public int AutoNumber { get; set; }

        [Display(Name = "Position")]
        public int OrderIndex { get; set; }

        /// <summary>
        /// Builds a create command from the form. The command does not receive Id or AutoNumber.
        /// ReportFileId is not sent here or in the update command.
        /// </summary>
        public CreateProtocolDefinitionCommand GetCreateProtocolCommand()
        {
            CreateProtocolDefinitionCommand result = new CreateProtocolDefinitionCommand();
            result.Name = this.Name;
            result.Description = this.Description;
            result.Type = this.Type;
            result.DataType = this.DataType;
            result.Mask = this.Mask;
            result.OrderIndex = this.OrderIndex;
            // Stores the two coordinates in a new ProtocolParameters object and serializes it with
            // ToString into the command's string field, which mirrors the parsing in the DTO
            // constructor.
            ProtocolParameters protocolParameters = new ProtocolParameters()
            {
                SignatureStampPositionX = this.SignatureStampPositionX,
                SignatureStampPositionY = this.SignatureStampPositionY
            };
            result.ProtocolParameters = protocolParameters.ToString();
            return result;
        }

        public UpdateProtocolDefinitionCommand GetUpdateProtocolCommand()
        {
            UpdateProtocolDefinitionCommand result = new UpdateProtocolDefinitionCommand();
            // If Id is null, GetValueOrDefault returns Guid.Empty.
            result.Id = this.Id.GetValueOrDefault();
            result.Name = this.Name;
            result.Description = this.Description;
            result.Type = this.Type;
            result.DataType = this.DataType;
            result.Mask = this.Mask;
            // Unlike the create command, the update command also carries AutoNumber.
            result.AutoNumber = this.AutoNumber;
            result.OrderIndex = this.OrderIndex;
            ProtocolParameters protocolParameters = new ProtocolParameters()
            {
                SignatureStampPositionX = this.SignatureStampPositionX,
                SignatureStampPositionY = this.SignatureStampPositionY
            };
            result.ProtocolParameters = protocolParameters.ToString();
            return result;
        }
    }
}
