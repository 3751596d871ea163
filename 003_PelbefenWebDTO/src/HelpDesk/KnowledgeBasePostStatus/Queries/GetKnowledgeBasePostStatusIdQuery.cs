/*
 * Query that asks for a post status id by its EKnowledgeBasePostStatus system code.
 */
namespace Pelbefen.Web.DTO.HelpDesk.KnowledgeBasePostStatus.Queries
{
    using Pelbefen.Shared;
    using Pelbefen.Web.DTO.Common.Queries;

    public class GetKnowledgeBasePostStatusIdQuery : BaseQuery
    {
        /// <summary>
        /// Non-nullable enum, so an unset value takes the enum's zero value.
        /// </summary>
        public EKnowledgeBasePostStatus SystemCode { get; set; }
    }
}
