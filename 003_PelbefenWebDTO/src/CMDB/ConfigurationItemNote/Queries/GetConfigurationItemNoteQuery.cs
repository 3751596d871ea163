/*
 * Lookup of a single note that also carries the owning item's id.
 */
using Pelbefen.Web.DTO.Common.Queries;
using System;

namespace Pelbefen.Web.DTO.CMDB.ConfigurationItemNote.Queries
{
    public class GetConfigurationItemNoteQuery : BaseQuery
    {
        public Guid ConfigurationItemId { get; set; }
    }

}
