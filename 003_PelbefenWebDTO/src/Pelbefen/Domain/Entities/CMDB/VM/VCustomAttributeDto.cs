/*
 * Carries one custom attribute definition: an optional id, a name, an integer data type, an
 * optional object type and an identification key.
 */
using Pelbefen.Web.DTO.Common;
using System;

namespace Pelbefen.Domain.Entities.CMDB.VM
{
    public class VCustomAttributeDto : BaseDto
    {

        public Guid? Id { get; set; }
        public string Name { get; set; }
        public int DataType { get; set; }
        public int? ObjectType { get; set; }
        public string IdentificationKey { get; set; }

    }
}
