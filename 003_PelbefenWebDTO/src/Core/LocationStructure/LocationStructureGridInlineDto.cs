/*
 * Flat grid row for a location with nullable Id and ParentId, plus address, contact, type name and
 * identification fields. The manager is a PersonListDto and the user group is reduced to its name,
 * while further columns go into Values.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using Newtonsoft.Json;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition;
using Pelbefen.Web.DTO.Core.Organization;
using Pelbefen.Web.DTO.Core.Person;
using Pelbefen.Web.DTO.Core.UserGroup;

namespace Pelbefen.Web.DTO.Core.LocationStructure
{
    public class LocationStructureGridInlineDto
    {
        public Guid? Id { get; set; }
        public Guid? ParentId { get; set; }
        public string Name { get; set; }
        public string FullPathName { get; set; }
        public string Description { get; set; }
        public string AddressCity { get; set; }
        public string AddressStreet { get; set; }

        public string AddressZipCode { get; set; }

        public string PhoneNumbers { get; set; }
        
        public string TerritorialCode { get; set; }
        public string LocationStructureTypeName { get; set; }

        public PersonListDto ManagedBy { get; set; }
        public string ManagedByUserGroupName { get; set; }
        public string IdentificationNumber { get; set; }

        /// <summary>
        /// Values maps string keys to string values; this class sets no key format, and the
        /// dictionary is null unless assigned.
        /// </summary>
        public Dictionary<string, string> Values { get; set; }
    }
}
