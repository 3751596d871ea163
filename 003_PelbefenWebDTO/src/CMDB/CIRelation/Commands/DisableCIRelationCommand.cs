/*
 * Disables a relation given by the inherited Id and adds no fields of its own.
 */
using MediatR;
using Microsoft.AspNetCore.Http;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition;
using Pelbefen.Web.DTO.CMDB.ConfigurationItem;
using Pelbefen.Web.DTO.CMDB.CIRelationType;
using Pelbefen.Web.DTO.Common;
using Pelbefen.Web.DTO.Common.Commands;
using System;


namespace Pelbefen.Web.DTO.CMDB.CIRelation.Commands
{
    public class DisableCIRelationCommand : UpdateCommand
    {
        public DisableCIRelationCommand()
        {
        }
        /// <summary>
        /// Sets the inherited Id, so a caller can build the command in one step.
        /// </summary>
        public DisableCIRelationCommand(Guid id)
        {
            Id = id;
        }
    }
}
