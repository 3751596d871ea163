/*
 * Backs the modal form for editing one license key, rendered through the
 * LicenseInventories/EditableLicenseKeyView view. Unlike the inline grid row, it keeps the dates
 * as DateTime values and carries validation and display attributes.
 */
using Pelbefen.Web.DTO.CMDB.Licenses.LicenseInventoryKey;
using System;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.AssetManagement.Licenses
{
    public class LicenseInventoryKeyVM : ModalContentVM
    {
        public Guid? Id { get; set; }
        /// <summary>
        /// The only required field; an empty or missing key fails model validation with this
        /// message.
        /// </summary>
        [Display(Name = "Activation key")]
        [Required(ErrorMessage = "Activation key is required!")]
        public string Key { get; set; }
        [Display(Name = "Description")]
        public string? Description { get; set; }

        [Display(Name = "Key from card")]
        public string? CardKey { get; set; }
        [Display(Name = "Activation date")]
        public DateTime? ActivationDate { get; set; }
        [Display(Name = "Company name")]
        public string? CompanyName { get; set; }

        [Display(Name = "Account provider")]
        public int? AccountProvider { get; set; }
        /// <summary>
        /// Marks the field as a password for editor templates, so it renders as a masked input.
        /// </summary>
        [Display(Name = "Account password")]
        [DataType(DataType.Password)]
        public string? UserPassword { get; set; }
        [Display(Name = "Email address")]
        public string? UserEmail { get; set; }
        [Display(Name = "First name")]
        public string? UserFirstName { get; set; }
        [Display(Name = "Last name")]
        public string? UserLastName { get; set; }
        [Display(Name = "Username")]
        public string? UserName { get; set; }
        [Display(Name = "Birth date")]
        public DateTime? UserBirthDate { get; set; }
        [Display(Name = "Phone number")]
        public string? UserPhone { get; set; }
        /// <summary>
        /// Not set by either constructor, so it is false unless a caller sets it.
        /// </summary>
        public bool Readonly { get; set; }

        /// <summary>
        /// Uses the same view as the DTO constructor, with every field at its default.
        /// </summary>
        public LicenseInventoryKeyVM() : base("LicenseInventories/EditableLicenseKeyView")
        {

        }
        /// <summary>
        /// Copies every field of the DTO one to one, except that a null description becomes an
        /// empty string; Readonly is left false.
        /// </summary>
        public LicenseInventoryKeyVM(LicenseInventoryKeyDto k) : base("LicenseInventories/EditableLicenseKeyView")
        {


            this.Id = k.Id;
            this.Key = k.Key;
            this.Description = k.Description ?? "";
            this.CardKey = k.CardKey;
            this.ActivationDate = k.ActivationDate;
            this.CompanyName = k.CompanyName;
            this.AccountProvider = k.AccountProvider;
            this.UserPassword = k.UserPassword;
            this.UserEmail = k.UserEmail;
            this.UserFirstName = k.UserFirstName;
            this.UserLastName = k.UserLastName;
            this.UserName = k.UserName;
            this.UserBirthDate = k.UserBirthDate;
            this.UserPhone = k.UserPhone;

        }
    }
}
