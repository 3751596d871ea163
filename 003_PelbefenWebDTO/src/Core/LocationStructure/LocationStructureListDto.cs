/*
 * Short list entry for a location, with name, full path, a HasChildren flag and optional
 * organization and parent ids.
 */
using System;

namespace Pelbefen.Web.DTO.Core.LocationStructure
{
    public class LocationStructureListDto
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public string FullPathName { get; set; }
        
        public bool HasChildren { get; set; }

        public Guid? OrganizationId { get; set; }
        public Guid? ParentId { get; set; }
    }
}
