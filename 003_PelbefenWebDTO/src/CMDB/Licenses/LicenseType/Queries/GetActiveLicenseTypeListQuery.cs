/*
 * Requests the list of active license types through the shared list-query base, and can name one
 * type by id. The parameterless constructor leaves that id null, and the other constructor stores
 * whatever id the caller passes.
 */
using Pelbefen.Web.DTO.Common.Queries;
using System;

namespace Pelbefen.Web.DTO.CMDB.Licenses.LicenseType.Queries
{
    /// <summary>
    /// GetActiveLicenseTypeListQuery
    /// </summary>
    public class GetActiveLicenseTypeListQuery : BaseListQuery
    {
        #region ===== Properties =================================================================
        /// <summary>
        /// SelectedLicenseTypeId
        /// </summary>
        public Guid? SelectedLicenseTypeId { get; set; }

        #endregion ===========================================================================(Properties)

        #region ===== Constructor ================================================================
        /// <summary>
        /// GetActiveLicenseTypeListQuery
        /// </summary>
        public GetActiveLicenseTypeListQuery() { }

        /// <summary>
        /// GetActiveLicenseTypeListQuery
        /// </summary>
        /// <param name="selectedLicenseTypeId">Selected LicenseType Id to load dto even if nonActive</param>
        public GetActiveLicenseTypeListQuery(Guid? selectedLicenseTypeId)
        {
            // Passing null here gives the same state as the parameterless constructor, so a caller
            // with no selection can use either form.
            SelectedLicenseTypeId = selectedLicenseTypeId;
        }
        #endregion =========================================================================(Constructor)
    }
}
