/*
 * A location structure type, identified by id and name.
 */
using Pelbefen.Web.DTO.Common;
using System;

namespace Pelbefen.Web.DTO.Core.LocationStructure
{
    public class LocationStructureTypeDto : BaseDto
    {
        public Guid Id { get; set; }
     
        public string Name { get; set; }
    }
}
