/*
 * Labels an organizational structure relation with a name, an optional byte type code, an optional
 * system code and a user-defined flag.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.DataAccess.Entities.Models
{
		public class OrganizationalStructureRelationContextEF : HorizonEntityBase
		{
				public byte? RelationType { get; set; }
				public string Name { get; set; }
				public bool UserDefined { get; set; } 
				public Guid? SystemCode { get; set; }
		}
}
