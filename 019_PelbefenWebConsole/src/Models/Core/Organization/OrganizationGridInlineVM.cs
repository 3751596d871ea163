/*
 * Turns an organization grid DTO into one flat row for the organization grid, with display labels
 * on most columns. Scalar fields are copied as they are. Each contact list is collapsed into four
 * newline-joined strings, one for each contact field. Custom attribute values stay in a dictionary
 * keyed by attribute name, which the attribute columns of OrganizationGridVM read.
 */
namespace Pelbefen.Web.Console.Models.Core.Organization
{
    using System.ComponentModel.DataAnnotations;
    using Pelbefen.Web.DTO.Core.Organization;

    public class OrganizationGridInlineVM
    {
        /// <summary>
        /// Leaves every property at its default, so Values stays null and the contact strings stay
        /// null rather than empty.
        /// </summary>
        public OrganizationGridInlineVM() { }


        public OrganizationGridInlineVM(OrganizationGridInlineDto dto)
        {

            Id = dto.Id;
            Name = dto.Name;
            Description = dto.Description;
            Code = dto.Code;
            OrganizationTypeId = dto.OrganizationTypeId;
            LogoId = dto.LogoId;
            NIP = dto.NIP;
            KRS = dto.KRS;
            REGON = dto.REGON;
            NationalIdNumber = dto.NationalIdNumber;
            AddressCity = dto.AddressCity;
            AddressStreet = dto.AddressStreet;
            AddressZipCode = dto.AddressZipCode;
            Disabled = dto.Disabled;
            MemberEmailMask = dto.MemberEmailMask;
            ExternalKey = dto.ExternalKey;
            CostCentersFormatted = dto.CostCentersFormatted;
            SLAContractsFormatter = dto.SLAContractsFormatter;
            OrganizationContractBillingRate = dto.OrganizationContractBillingRate;
            // All four contact strings join the same list in the same order, so line n of each
            // column belongs to the same contact. For example, contacts Anna and Ben give
            // "Anna\nBen". A null or empty Contacts list gives "" rather than null. A contact with
            // a null field still takes up an empty line, which keeps the rows lined up.
            ContactsName = dto.Contacts?.Any() == true ? string.Join("\n", dto.Contacts.Select(x => x.Name)) : "";
            ContactsEmail = dto.Contacts?.Any() == true ? string.Join("\n", dto.Contacts.Select(x => x.Email)) : "";
            ContactsPhone = dto.Contacts?.Any() == true ? string.Join("\n", dto.Contacts.Select(x => x.PhoneNumber)) : "";
            ContactsAddress = dto.Contacts?.Any() == true ? string.Join("\n", dto.Contacts.Select(x => x.Address)) : "";
            // The dictionary is assigned, not rebuilt. Attribute columns look up keys in it by
            // attribute name, and a missing key yields null.
            Values = dto.Values;
        }

        public Guid? Id { get; set; }

        [Display(Name = "Name")]
        public string Name { get; set; }

        [Display(Name = "Description")]
        public string Description { get; set; }

        [Display(Name = "Code")]
        public string Code { get; set; }

        [Display(Name = "Organization type")]
        public Guid? OrganizationTypeId { get; set; }

        [Display(Name = "Logo")]
        public Guid? LogoId { get; set; }

        [Display(Name = "NIP")]
        public string NIP { get; set; }
        
        /// <summary>
        /// KRS and REGON have no Display attribute; OrganizationGridVM titles their columns from
        /// system attribute labels instead.
        /// </summary>
        public string KRS { get; set; }
        
        public string REGON { get; set; }
        
        [Display(Name = "NationalIdNumber")]
        public string NationalIdNumber { get; set; }

        [Display(Name = "City")]
        public string AddressCity { get; set; }

        [Display(Name = "Street")]
        public string AddressStreet { get; set; }

        [Display(Name = "ZipCode")]
        public string AddressZipCode { get; set; }

        /// <summary>
        /// The grid shows this under the title "Active" through an icon template.
        /// </summary>
        [Display(Name = "Disabled")]
        public bool Disabled { get; set; }

        [Display(Name = "CostCenters")]
        public string CostCentersFormatted { get; set; }

        [Display(Name = "Contacts Name")]
        public string ContactsName { get; set; }

        [Display(Name = "Contacts Email")]
        public string ContactsEmail { get; set; }

        [Display(Name = "Contacts Phone")]
        public string ContactsPhone { get; set; }

        [Display(Name = "Contacts address")]
        public string ContactsAddress { get; set; }

        [Display(Name = "SLA Contracts")]
        public string SLAContractsFormatter { get; set; }

        [Display(Name = "Member email mask")]
        public string MemberEmailMask { get; set; }

        [Display(Name = "Organization contract billing rate")]
        public string OrganizationContractBillingRate { get; set; }

        [Display(Name = "External key")]
        public string ExternalKey { get; set; }

        public Dictionary<string, string> Values { get; set; }
    }
}
