/*
 * Names a kind of post relation, with an optional byte type code, a user-defined flag and an
 * optional system code.
 */
using Pelbefen.Domain.Entities.Common;
using System;

namespace Pelbefen.Domain.Entities.HelpDesk
{
	public class KnowledgeBasePostRelationContext : BaseModel
	{
        public byte? RelationType { get; set; }        
        public string Name { get; set; }        
        public bool UserDefined { get; set; }        
        public Guid? SystemCode { get; set; }        
    }
}
