/*
 * Names a kind of organization with an optional system code. The constructor gives Organization an
 * empty set, so organizations can be added to a new type right away.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.DataAccess.Entities.Models
{
    public class OrganizationTypeEF : HorizonEntityBase
    {
		public OrganizationTypeEF()
		{
			Organization = new HashSet<OrganizationEF>();
        }
        public string Name { get; set; }
        public string Description { get; set; }
        public Guid? SystemCode { get; set; }

		public ICollection<OrganizationEF> Organization { get; set; }
	}
}
