/*
 * Carries the manager id and optional deputy id for an existing record.
 */
using Pelbefen.Web.DTO.Common.Commands;
using System;

namespace Pelbefen.Web.DTO.CMDB.DeputyManager.Commands
{
    public class UpdateDeputyManagerCommand : UpdateCommand
    {
        public Guid ManagerId { get; set; }

        public Guid? DeputyId { get; set; }
    }
}
