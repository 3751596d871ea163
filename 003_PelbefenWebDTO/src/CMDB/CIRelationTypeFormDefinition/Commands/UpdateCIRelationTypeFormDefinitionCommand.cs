/*
 * Carries the new Name of an existing relation type form definition, with no validation attributes
 * on it.
 */
using Pelbefen.Web.DTO.Common.Commands;
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;

namespace Pelbefen.Web.DTO.CMDB.CIRelationTypeFormDefinition.Commands
{
    public class UpdateCIRelationTypeFormDefinitionCommand: UpdateCommand
    {
        public string Name { get; set; }
    }
}
