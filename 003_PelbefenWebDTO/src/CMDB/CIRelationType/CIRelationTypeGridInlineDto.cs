/*
 * A flat form of a relation type, with the name, inverse name and description as plain strings and
 * no translation ids.
 */
using Pelbefen.Web.DTO.Common;
using System;

namespace Pelbefen.Web.DTO.CMDB.CIRelationType
{
    public class CIRelationTypeGridInlineDto:BaseDto
    {
        public Guid Id
        {
            get; set;
        }
        public string Name
        {
            get;set;
        }
        
        public string InverseName
        {
            get;set;
        }
        public string Description
        {
            get;set;
        }
    }
}
