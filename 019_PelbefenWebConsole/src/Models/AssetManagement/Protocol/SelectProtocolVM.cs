/*
 * Backs the modal that lists protocol definitions for the user to choose from.
 */
using System.Collections.Generic;

namespace Pelbefen.Web.Console.Models.AssetManagement.Protocol
{
    public class SelectProtocolVM : ModalContentVM
    {
        public SelectProtocolVM() : base("ProtocolDefinitions/SelectProtocolView")
        {
        }

        public List<ProtocolDefinitionVM> Protocols { get; set; }
    }
}
