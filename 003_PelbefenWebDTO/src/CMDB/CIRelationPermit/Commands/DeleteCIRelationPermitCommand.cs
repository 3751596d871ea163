/*
 * Requests deletion of a CI relation permit using only DeleteCommand's fields.
 */
using Pelbefen.Web.DTO.Common.Commands;
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;

namespace Pelbefen.Web.DTO.CMDB.CIRelationPermit.Commands
{
    public class DeleteCIRelationPermitCommand:DeleteCommand
    {

    }
}
