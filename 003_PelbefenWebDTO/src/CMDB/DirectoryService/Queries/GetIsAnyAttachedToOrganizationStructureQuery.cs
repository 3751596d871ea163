using MediatR;
using Pelbefen.Web.DTO.Common.Commands;
using System;

namespace Pelbefen.Web.DTO.CMDB.DirectoryService.Queries
{
    /// <summary>
    /// GetIsAnyAttachedToOrganizationStructureQuery
    /// </summary>
    public class GetIsAnyAttachedToOrganizationStructureQuery : IRequest<ICommandResult>
    {
        #region ===== Properties =================================================================

        /// <summary>
        /// OrganizationStructure filter
        /// </summary>
        public Guid? OrganizationStructureId { get; set; }

        #endregion ===========================================================================(Properties)
    }
}
