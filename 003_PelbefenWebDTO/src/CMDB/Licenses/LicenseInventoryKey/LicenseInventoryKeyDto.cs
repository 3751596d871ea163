using Pelbefen.Web.DTO.Common;
using System;

namespace Pelbefen.Web.DTO.CMDB.Licenses.LicenseInventoryKey
{
    /// <summary>
    /// LicenseInventoryKeyDto
    /// </summary>
    public class LicenseInventoryKeyDto : BaseDto
    {
        #region ===== Properties =================================================================
        /// <summary>
        /// Id
        /// </summary>
        public Guid? Id { get; set; }

        /// <summary>
        /// Key
        /// </summary>
        public string Key { get; set; }

        /// <summary>
        /// Description
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// AccountProvider
        /// </summary> 
        public int? AccountProvider { get; set; }

        /// <summary>
        /// CardKey
        /// </summary> 
        public string CardKey { get; set; }

        /// <summary>
        /// ActivationDate
        /// </summary> 
        public DateTime? ActivationDate { get; set; }

        /// <summary>
        /// CompanyName
        /// </summary> 
        public string CompanyName { get; set; }

        /// <summary>
        /// UserPassword
        /// </summary> 
        public string UserPassword { get; set; }

        /// <summary>
        /// UserEmail
        /// </summary> 
        public string UserEmail { get; set; }

        /// <summary>
        /// UserFirstName
        /// </summary> 
        public string UserFirstName { get; set; }

        /// <summary>
        /// UserLastName
        /// </summary> 
        public string UserLastName { get; set; }

        /// <summary>
        /// UserName
        /// </summary> 
        public string UserName { get; set; }

        /// <summary>
        /// UserBirthDate
        /// </summary> 
        public DateTime? UserBirthDate { get; set; }

        /// <summary>
        /// UserPhone
        /// </summary> 
        public string UserPhone { get; set; }
        #endregion ===========================================================================(Properties)
    }
}
