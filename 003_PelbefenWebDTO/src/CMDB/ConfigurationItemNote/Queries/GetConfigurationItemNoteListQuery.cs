/*
 * Note list query for one configuration item, given by a required id.
 */
using MediatR;
using Pelbefen.Web.DTO.Common;
using Pelbefen.Web.DTO.Common.Queries;
using Pelbefen.Web.DTO.CMDB.ConfigurationItemNote;
using System;

namespace Pelbefen.Web.DTO.CMDB.ConfigurationItemNote.Queries
{
    public class GetConfigurationItemNoteListQuery : BaseListQuery
    {
        public Guid ConfigurationItemId { get; set; }
    }
}
