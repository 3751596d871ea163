using AutoMapper;
using LinqKit;
using Microsoft.Data.SqlClient;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Utilities.Extensions;
using Pelbefen.Web.DTO.HelpDesk.KnowledgeBasePost;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Threading.Tasks;

namespace Pelbefen.DataAccess.Core.Repositories
{
    /// <summary>
    /// Repository for managing knowledge base posts in the HelpDesk system.
    /// Provides filtered queries, DTO mapping and lookups of persons related to knowledge base posts.
    /// </summary>
    public partial class KnowledgeBasePostDAORepository : CRUDDAORepository<KnowledgeBasePost, KnowledgeBasePostEF>
    {


        /// <summary>
        /// Retrieves the identifiers of the specified knowledge base posts grouped by their author.
        /// </summary>
        /// <remarks>This method performs a database query that groups the provided posts by author.
        /// Authors without any of the given posts do not appear in the returned dictionary.</remarks>
        /// <param name="postIds">A list of unique identifiers representing the knowledge base posts to group.</param>
        /// <returns>A dictionary that maps each author identifier to the list of post identifiers written by that author.</returns>
        public async Task<Dictionary<Guid, List<Guid>>> GetPersonsForPostsAsync(List<Guid> postIds)
        {

            // Each post has a single author, so every matched id lands in exactly one list. Ids
            // repeated in postIds still appear once, and ids with no post are left out.
            return await _context.KnowledgeBasePost
                .Where(x => postIds.Contains(x.Id))
                .GroupBy(x => x.AuthorId.Value)
                .Select(x => new { Key = x.Key, postIds = x.Select(y => y.Id).ToList() })
                .ToDictionaryAsync(x => x.Key, x => x.postIds);

        }

        /// <summary>
        /// Retrieves a mapping of person identifiers to lists of related knowledge base post identifiers for a given
        /// system context.
        /// </summary>
        /// <remarks>This method asynchronously queries the data source for knowledge base post relations
        /// within the specified system context and post list. Only relations that have a person are included.</remarks>
        /// <param name="postIds">A list of knowledge base post identifiers for which to retrieve related persons.</param>
        /// <param name="contextSystemCode">The system context identifier used to filter knowledge base post relations. Only post relations associated
        /// with this context will be included in the result.</param>
        /// <returns>A dictionary where each key is a person identifier and each value is the list of post identifiers
        /// from the specified list that are related to that person within the given context.</returns>
        public async Task<Dictionary<Guid, List<Guid>>> GetPersonsFKBPostRelationForPostsAsync(List<Guid> postIds, Guid contextSystemCode)
        {

            // A post can relate to several persons, so the same post id may appear under more than
            // one key. A person with two matching relations to one post lists that id twice. Only
            // relations in the given context system code and with a person set are counted.
            return await _context.KnowledgeBasePostRelation
                .Where(x => postIds.Contains(x.KnowledgeBasePostId.Value) && x.PersonId.HasValue && x.KnowledgeBasePostRelationContext.SystemCode == contextSystemCode)
                .GroupBy(x => x.PersonId.Value)
                .Select(x => new { Key = x.Key, postIds = x.Select(y => y.KnowledgeBasePostId.Value).ToList() })
                .ToDictionaryAsync(x => x.Key, x => x.postIds);

        }
    }
}
