/*
 * Pairs a non-nullable manager id with an optional deputy id for a new record.
 */
using Pelbefen.Web.DTO.Common.Commands;
using System;

namespace Pelbefen.Web.DTO.CMDB.DeputyManager.Commands
{
    public class CreateDeputyManagerCommand : CreateCommand
    {
        public Guid ManagerId { get; set; }

        public Guid? DeputyId { get; set; }
    }
}
