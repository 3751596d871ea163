/*
 * A named organization category with a description and an optional SystemCode Guid.
 */
using Pelbefen.Domain.Entities.Common;
using System;

namespace Pelbefen.Domain.Entities.Organizations
{
    public class OrganizationType : BaseModel
    {
        public string Name { get; set; }

		public string Description { get; set; }

        public Guid? SystemCode { get; set; }
    }
}
