/*
 * Requests deletion of an attribute definition and adds nothing to what DeleteCommand carries.
 */
using Pelbefen.Web.DTO.Common.Commands;
using System.Text.Json.Serialization;

namespace Pelbefen.Web.DTO.CMDB.AttributeDefinition.Commands
{
    public class DeleteAttributeDefinitionCommand : DeleteCommand
    {
    }
}
