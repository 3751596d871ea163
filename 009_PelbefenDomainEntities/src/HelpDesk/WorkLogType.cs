/*
 * Defines a work log type with a default flag and translated short and full-path names. It can be
 * nested under an optional ParentId, and the constructor assigns a fresh Id.
 */
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.Translations;
using System;

namespace Pelbefen.Domain.Entities.HelpDesk
{
	public class WorkLogType : BaseModel
	{
		public WorkLogType()
		{
			Id = Guid.NewGuid();
		}

		public bool IsDefault { get; set; }

		public Translation Name { get; set; }
		public Guid? NameId { get; set; }
		public Translation FullPathName { get; set; }
		public Guid? FullPathNameId { get; set; }
		public Guid? ParentId { get; set; }
	}
}
