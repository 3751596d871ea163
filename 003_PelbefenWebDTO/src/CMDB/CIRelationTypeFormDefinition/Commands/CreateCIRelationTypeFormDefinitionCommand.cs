using Pelbefen.Web.DTO.Common.Commands;
using System.Text.Json.Serialization;

namespace Pelbefen.Web.DTO.CMDB.CIRelationTypeFormDefinition.Commands
{
        /// <summary>
        /// Creates a form definition for a relation type. Name has no Required or length check.
        /// </summary>
        public class CreateCIRelationTypeFormDefinitionCommand: CreateCommand
    {
        /// <summary>
        /// Gets or sets the name of the form.
        /// </summary>
        public string Name { get; set; }

    }
}
