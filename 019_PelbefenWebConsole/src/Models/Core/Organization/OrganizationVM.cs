/*
 * View model for one organization: editable fields carrying validation and display attributes,
 * plus read-only getters that flatten related cost centers, contacts and SLA contract documents
 * into single display strings. Each flattening getter returns an empty string when its list is
 * null and otherwise joins the items in list order. Values holds per-attribute values keyed by
 * string.
 */
using Microsoft.AspNetCore.Mvc.Rendering;

using AutoMapper;

using Pelbefen.Web.Console.Models.CMDB.AttributeDefinition;

using Pelbefen.Web.DTO.Common;
using Pelbefen.Web.DTO.Core.Organization;


using Pelbefen.Web.DTO.CMDB.AttributeDefinition;


using Pelbefen.Web.Console.Models.Core.OrganizationPerson;
using Pelbefen.Web.Console.Models.Core.Document;
using Pelbefen.Web.Console.Models.Core.CostCenter;
using Pelbefen.Web.Console.Models.Core.Contact;
using AttributeValue = Pelbefen.Web.DTO.CMDB.AttributeDefinition.AttributeValueDto;
using System.ComponentModel.DataAnnotations;
using Pelbefen.Web.Console.Models.Core;
using Pelbefen.Web.Console.Models.Core.LocationStructure;

namespace Pelbefen.Web.Console.Models.Core.Organization
{
    public class OrganizationVM : ModalContentVM
    {
        public Guid? Id { get; set; }

        [Display(Name = "Name")]
        [Required(ErrorMessage = "Name is required.")]
        public string Name { get; set; }

        [Display(Name = "Description")]
        public string Description { get; set; }

        [Display(Name = "Code")]
        [MaxLength(255, ErrorMessage = "Code shouldn't have more than 255 characters!")]
        public string Code { get; set; }

        /// <summary>
        /// Required on a Guid? means a null type id fails model validation.
        /// </summary>
        [Display(Name = "Organization type")]
        [Required(ErrorMessage = "Organization type is required.")]
        public Guid? OrganizationTypeId { get; set; }

        [Display(Name = "Organization type")]
        public string OrganizationTypeName { get; set; }

        /// <summary>
        /// default! on a Guid? still leaves it null until a logo is set.
        /// </summary>
        [Display(Name = "Logo")]
        public Guid? LogoId { get; set; } = default!;

        /// <summary>
        /// NIP is limited to 10 characters; KRS and REGON below carry no validation.
        /// </summary>
        [Display(Name = "NIP")]
        [MaxLength(10)]
        public string NIP { get; set; }
        public string KRS { get; set; }
        public string REGON { get; set; }

        [Display(Name = "NationalIdNumber")]
        public string? NationalIdNumber { get; set; }

        [Display(Name = "City")]
        public string? AddressCity { get; set; }

        [Display(Name = "Street")]
        public string? AddressStreet { get; set; }

        [Display(Name = "ZipCode")]
        public string? AddressZipCode { get; set; }

        [Display(Name = "Address")]
        public string Address
        {
            get
            {
                // Always joins all three parts with " / ", even when some are null: city "A",
                // street null and zip "B" give "A /  / B".
                return $"{AddressCity} / {AddressStreet} / {AddressZipCode}";
            }
        }

        [Display(Name = "Disabled")]
        public bool Disabled { get; set; }

        [Display(Name = "CostCenters")]
        public List<CostCenterVM>? CostCenters { get; set; }

        [Display(Name = "CostCenters")]
        public string? CostCentersFormatted { get { return CostCenters is null ? "" : string.Join(", ", CostCenters.Select(d => d.Name + " [" + d.Number + "]")); } }

        [Display(Name = "Contacts")]
        public List<ContactVM>? Contacts { get; set; }

        /// <summary>
        /// These contact getters join with "\n ", a newline followed by a space, so every line
        /// after the first starts with a space. They all follow the same list order, so line n of
        /// each refers to the same contact.
        /// </summary>
        [Display(Name = "Contacts Name")]
        public string? ContactsName { get { return Contacts is null ? "" : string.Join("\n " , Contacts.Select(c => c.Name)); } }
        [Display(Name = "Contacts Email")]
        public string? ContactsEmail { get { return Contacts is null ? "" : string.Join("\n " ,Contacts.Select(c => c.EmailAddress)); } }
        [Display(Name = "Contacts Phone")]
        public string? ContactsPhone { get { return Contacts is null ? "" : string.Join("\n ", Contacts.Select(c => c.PhoneNumbers)); } }
        [Display(Name = "Contacts address")]
        public string? ContactsAddress { get { return Contacts is null ? "" : string.Join("\n ", Contacts.Select(c => c.Address)); } }

        [Display(Name = "SLA Contracts")]
        public List<DocumentVM>? SLAContracts { get; set; }

        /// <summary>
        /// Lists SLA contract document names one per line, using the same "\n " separator as the
        /// contact getters.
        /// </summary>
        [Display(Name = "SLA Contracts")]
        public string? SLAContractsFormatter { get { return SLAContracts is null ? "" : string.Join("\n ", SLAContracts.Select(d => d.Name)); } }

        [Display(Name = "Member email mask")]
        public string MemberEmailMask { get; set; }


        [Display(Name = "Organization contract billing rate")]
        public string OrganizationContractBillingRate { get; set; }

        public Dictionary<string, OrganizationAttributeValueVM> Values { get; set; }

    }
}
