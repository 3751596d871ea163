/*
 * Requests deletion of a relation type using only DeleteCommand's fields.
 */
using Pelbefen.Web.DTO.Common.Commands;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.DTO.CMDB.CIRelationType.Commands
{
    public class DeleteCIRelationTypeCommand:DeleteCommand
    {
    }
}
