/*
 * Carries a protocol's number. The constructor that takes a definition picks the counter value and
 * expands the definition's Mask into Number; the parameterless one leaves Number null and
 * AutoNumber at 0.
 */
using System.ComponentModel.DataAnnotations;

using Pelbefen.Web.DTO.CMDB.Protocol;

namespace Pelbefen.Web.DTO.CMDB.Protocol
{
    public class ProtocolDetailsDto : BaseProtocolObjectDto
    {
        public ProtocolDetailsDto():base()
        {
        }

        public ProtocolDetailsDto(ProtocolDefinitionDto dto, int protocolNumber = 0)
        {
            // Zero means take the next counter value: with dto.AutoNumber at 41, both it and this
            // AutoNumber become 42. Any other value, negative included, is used as given and dto
            // is left untouched.
            if (protocolNumber == 0)
            {
                AutoNumber = (++dto.AutoNumber);
            }
            else
            {
                AutoNumber = protocolNumber;
            }

            // A null Mask gives an empty Number. Replace is case-sensitive, so only these exact
            // tokens expand, using local time; %mm% gives the two-digit month, so "P/%Auto%/%mm%"
            // with 42 in the third month becomes "P/42/03".
            var mask = dto.Mask ?? "";
            Number = mask
                    .Replace("%Auto%", AutoNumber.ToString())
                    .Replace("%dd%", DateTime.Now.ToString("dd"))
                    .Replace("%mm%", DateTime.Now.ToString("MM"))
                    .Replace("%yyyy%", DateTime.Now.ToString("yyyy"));
        }

        public string Number { get; set; }
        public int AutoNumber { get; set; } = 0;
    }
}
