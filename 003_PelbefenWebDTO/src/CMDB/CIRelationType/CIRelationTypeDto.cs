/*
 * Describes a relation type by a name and an inverse name. Each is carried three ways: a
 * translated string, a nullable translation id and a nullable translation object. A description
 * and the AccessPermissionType flag complete it.
 */
using Pelbefen.Web.DTO.Common;
using Pelbefen.Web.DTO.Settings.Translation;
using System;
using System.Text.Json.Serialization;

namespace Pelbefen.Web.DTO.CMDB.CIRelationType
{
    public class CIRelationTypeDto : BaseDto
    {
        public Guid Id { get; set; }

        public string NameTranslated { get; set; }

        public Guid? NameId
        {
            get;set;
        }
        public TranslationDto? Name
        {
            get;set;
        }

        public string InverseNameTranslated { get; set; }

        public Guid? InverseNameId
        {
            get; set;
        }
        public TranslationDto? InverseName
        {
            get;set;
        }
        public string? Description
        {
            get; set;
        }
        public bool AccessPermissionType
        {
            get; set;
        }
    }
}
