/*
 * Relation context record with an id, a byte RelationType, an optional name and an optional Guid
 * SystemCode.
 */
namespace Pelbefen.Web.DTO.HelpDesk.KnowledgeBasePostRelationContext
{
    using Pelbefen.Web.DTO.Common;

    public class KnowledgeBasePostRelationContextDto : BaseDto
    {
        public Guid Id { get; set; }

        /// <summary>
        /// A byte, so it holds values from 0 to 255.
        /// </summary>
        public byte RelationType { get; set; }

        public string? Name { get; set; }

        public Guid? SystemCode { get; set; }
    }
}
