/*
 * Assigns a list of organizations to one asset under an AssetRelationContext Guid. That Guid has
 * no [Required], and a null OrganizationIds list fails validation.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.CMDB.AssetRelation.Commands
{
    public class AssignOrganizationsToAssetCommand: CreateCommand
    {
        [Required(ErrorMessage = "You should fill out a {0}.")]
        public Guid AssetId { get; set; }
        [Required(ErrorMessage = "You should fill out a {0}.")]
        public List<Guid> OrganizationIds { get; set; }
        public Guid AssetRelationContext { get; set; }
    }
}
