/*
 * Flattens a license key DTO into a row for an inline grid, turning both dates into text and
 * copying the other fields as they are.
 */
using Pelbefen.Web.DTO.CMDB.Licenses.LicenseInventoryKey;
using System;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.AssetManagement.Licenses
{
    public class LicenseInventoryKeyInLineGridVM
    {
        public Guid? Id { get; set; }
        [Display(Name = "Activation key")]
        public string Key { get; set; }
        [Display(Name = "Description")]
        public string? Description { get; set; }

        public int? AccountProvider { get; set; }
        public string? CardKey { get; set; }
        public string? ActivationDate { get; set; }
        public string? CompanyName { get; set; }
        public string? UserPassword { get; set; }
        public string? UserEmail { get; set; }
        public string? UserFirstName { get; set; }
        public string? UserLastName { get; set; }
        public string? UserName { get; set; }
        public string? UserBirthDate { get; set; }
        public string? UserPhone { get; set; }

        /// <summary>
        /// Leaves every property at its default of null.
        /// </summary>
        public LicenseInventoryKeyInLineGridVM()
        {

        }
        /// <summary>
        /// Copies each field from the DTO; only Description and the two dates are altered, the
        /// description turning null into an empty string.
        /// </summary>
        public LicenseInventoryKeyInLineGridVM(LicenseInventoryKeyDto k)
        {
            Id = k.Id;
            Key = k.Key;
            Description = k.Description ?? "";
            CardKey = k.CardKey;
            // A missing date gives an empty string from ToString. A present one is formatted with
            // the current thread culture's default date and time pattern, so the text depends on
            // that culture.
            ActivationDate = k.ActivationDate.ToString() ?? "";
            CompanyName = k.CompanyName;
            AccountProvider = k.AccountProvider;
            UserPassword = k.UserPassword;
            UserEmail = k.UserEmail;
            UserFirstName = k.UserFirstName;
            UserLastName = k.UserLastName;
            UserName = k.UserName;
            UserBirthDate = k.UserBirthDate.ToString() ?? "";
            UserPhone = k.UserPhone;

        }
    }
}
