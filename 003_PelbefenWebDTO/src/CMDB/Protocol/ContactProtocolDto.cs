/*
 * Holds one contact's name, phones, address parts and attribute triples, with a derived one-line
 * address.
 */
using System;
using System.Collections.Generic;

namespace Pelbefen.Web.DTO.CMDB.Protocol
{
    public class ContactProtocolDto
    {
        public ContactProtocolDto()
        {
        }

        public Guid? Id { get; set; }
        public string? Name { get; set; }
        public string? EmailAddress { get; set; }
        public string? MobilePhone { get; set; }
        public string? StationaryPhone { get; set; }

        public string? AddressCity { get; set; }
        public string? AddressStreet { get; set; }
        public string? AddressZipCode { get; set; }
        public string? AddressProvince { get; set; }
        public string? AddressCountry { get; set; }
        /// <summary>
        /// Null parts become empty text in the interpolation, so the result is never null; with
        /// every part null it is two spaces, a comma and two spaces.
        /// </summary>
        public string Address { get { return $"{this.AddressCity} {this.AddressStreet} {this.AddressZipCode}, {this.AddressProvince} {this.AddressCountry}"; } }

        public string? Description { get; set; }
        public List<AttributeProtocolDto>? AttributeValues { set; get; }
    }
}
