/*
 * Requests removal of a relation type form definition using only DeleteCommand's fields.
 */
using Pelbefen.Web.DTO.Common.Commands;
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;

namespace Pelbefen.Web.DTO.CMDB.CIRelationTypeFormDefinition.Commands
{
        public class RemoveCIRelationTypeFormDefinitionCommand: DeleteCommand
    {
    }

}
