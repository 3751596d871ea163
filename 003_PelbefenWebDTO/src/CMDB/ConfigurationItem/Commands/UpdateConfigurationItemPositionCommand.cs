/*
 * Request to set an item's fixed flag and its decimal X and Y position.
 */
using MediatR;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.CMDB.ConfigurationItem.Commands
{
    public class UpdateConfigurationItemPositionCommand: UpdateCommand
    {
        public bool PositionFixed{ get; set; }
        public decimal PositionX { get; set; }
        public decimal PositionY { get; set; }
    }
}
