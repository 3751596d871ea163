/*
 * Carries a full configuration item: identity, type, name and description. It also holds optional
 * links to an asset, person, document, organization and domain controller, directory service
 * identifiers, location and organizational structure, attribute values and a deployment date. Each
 * link comes as a nullable id next to a nullable expanded object, so either can be present without
 * the other. Attribute values start as an empty list.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Pelbefen.Web.DTO.CMDB.AssetCIType;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition;
using Pelbefen.Web.DTO.CMDB.Asset;
using Pelbefen.Web.DTO.Core.Document;
using Pelbefen.Web.DTO.Core.LocationStructure;
using Pelbefen.Web.DTO.Core.Organization;
using Pelbefen.Web.DTO.Core.OrganizationalStructure;
using Pelbefen.Web.DTO.Core.Person;
using Pelbefen.Web.DTO.Common;
using Pelbefen.Web.DTO.Common.Queries;
using MediatR;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Virtualization;
using Pelbefen.Web.DTO.Settings.DomainController;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Pelbefen.Web.DTO.CMDB.ConfigurationItem
{
    public class ConfigurationItemDto : BaseDto
    {        
        public Guid Id { get; set; }
        /// <summary>
        /// Non-nullable, unlike the optional link ids below; the CIType object beside it is
        /// nullable and may be absent.
        /// </summary>
        public Guid CITypeId { get; set; }

        public AssetCITypeDto? CIType { get; set; }

        /// <summary>
        /// Declared non-null but null until a value is assigned.
        /// </summary>
        public string Name { get; set; } = null!;
        public string? Description { get; set; }

        public Guid? AssetId { get; set; }
        public Guid? PersonId { get; set; }
        public Guid? DocumentId { get; set; }
        public Guid? OrganizationId { get; set; }
        public Guid? DomainControllerId { get; set; }
        public string? DirectoryServiceDn { get; set; }
        public string? DirectoryServiceObjectId { get; set; }
        public AssetDto? Asset { get; set; }
        public PersonDto? Person { get; set; }
        public DocumentDto? Document { get; set; }
        public OrganizationDto? Organization { get; set; }
        public DomainControllerDto? DomainController { get; set; }

        public Guid? LocationStructureId { get; set; }
        public LocationStructureDto? LocationStructure { get; set; }

        public Guid? OrganizationalStructureId { get; set; }
        public OrganizationalStructureDto? OrganizationalStructure { get; set; }


        public List<AttributeValueDto> AttributeValues { get; set; } = new List<AttributeValueDto>();
        public DateTime? DeploymentDate { get; set; }
    }
}
