/*
 * Requests removal of a CI relation attribute value with nothing beyond DeleteCommand's own
 * fields.
 */
using Pelbefen.Web.DTO.Common.Commands;
using System.ComponentModel.DataAnnotations;
using System.Linq.Expressions;
using System.Text.Json.Serialization;

namespace Pelbefen.Web.DTO.CMDB.CIRelationAttributeValue.Commands
{
    public class DeleteCIRelationAttributeValueCommand: DeleteCommand
    {
    }
}
