/*
 * Page model for the "Organizations/OrganizationView" partial. It holds one OrganizationVM and the
 * list of organization types, both mapped from DTOs with AutoMapper; the type list fills the
 * organization type choices.
 */
using Microsoft.AspNetCore.Mvc.Rendering;

using AutoMapper;

using Pelbefen.Web.Console.Models.CMDB.AttributeDefinition;
using Pelbefen.Web.DTO.Common;
using Pelbefen.Web.DTO.Core.Organization;
using Pelbefen.Web.DTO.Core.OrganizationType;



using Pelbefen.Web.DTO.CMDB.AttributeDefinition;


using Pelbefen.Web.Console.Models.Core.OrganizationPerson;
using Pelbefen.Web.Console.Models.Core;
using AttributeValue = Pelbefen.Web.DTO.CMDB.AttributeDefinition.AttributeValueDto;

namespace Pelbefen.Web.Console.Models.Core.Organization
{
    public class OrganizationPageVM : ModalContentVM
    {
        public OrganizationVM Organization { get; set; }
        public List<OrganizationTypeVM> OrganizationTypes { get; set; }

        /// <summary>
        /// default! on a reference type leaves this null until a caller assigns an upload model.
        /// </summary>
        public ImageUploadVM ImageUpload { get; set; } = default!;
       

        public OrganizationPageVM() : base("Organizations/OrganizationView")
        {
        }

        /// <summary>
        /// For a page with no organization yet: Organization stays null and only the type list is
        /// mapped.
        /// </summary>
        public OrganizationPageVM(List<OrganizationTypeDto> organizationTypes, IMapper mapper) : base("Organizations/OrganizationView")
        {
            OrganizationTypes = new List<OrganizationTypeVM>();
            OrganizationTypes.AddRange(organizationTypes.Select(ot => mapper.Map<OrganizationTypeVM>(ot)));
        }

        /// <summary>
        /// Same as the constructor above, but it also maps the given organization, so the view
        /// opens with its data.
        /// </summary>
        public OrganizationPageVM(OrganizationDto organization, List<OrganizationTypeDto> organizationTypes, IMapper mapper) : base("Organizations/OrganizationView")
        {
            this.Organization = mapper.Map<OrganizationVM>(organization);
            OrganizationTypes = new List<OrganizationTypeVM>();
            OrganizationTypes.AddRange(organizationTypes.Select(ot => mapper.Map<OrganizationTypeVM>(ot)));
        }
    }
}
