/*
 * Stores and reads each user's rating record for a knowledge base post, where one record carries
 * both a numeric Rate and a nullable IsLiked flag. Single-record lookups by user and post feed the
 * write paths: AddOrUpdateAsync looks up the record itself without tracking, then edits it or adds
 * a new one, while UpdateLikeValue expects the caller to pass the record it already fetched.
 * Summary queries compute a post's average rate and its like and dislike counts from the same
 * table.
 */
using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.AccessLevels.Levels;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Web.DTO.HelpDesk.KnowledgeBasePost;

namespace Pelbefen.DataAccess.Core.Repositories;

public class KnowledgeBasePostRatingDAORepository : CRUDDAORepository<KnowledgeBasePostRating, KnowledgeBasePostRatingEF>
{
    public KnowledgeBasePostRatingDAORepository(EntityContext context, IMapper mapper) : base(context, mapper)
    {
    }


    protected override DbSet<KnowledgeBasePostRatingEF> GetEntityRepository() => _context.KnowledgeBasePostRating;

    /// <summary>
    /// Tracked lookup of one user's record for one post; returns null when none exists, and with
    /// several matches FirstOrDefault takes one in no defined order.
    /// </summary>
    public async Task<KnowledgeBasePostRating> GetAsync(Guid identityId, Guid postId)
    {
        var postRatingEf =
            await GetEntityRepository()
                .FirstOrDefaultAsync(x => x.UserIdentityId == identityId && x.KnowledgeBasePostId == postId);
        return postRatingEf != null ? mapper.Map<KnowledgeBasePostRating>(postRatingEf) : null;
    }

    /// <summary>
    /// Same lookup as GetAsync but without change tracking.
    /// </summary>
    public async Task<KnowledgeBasePostRating> GetAsNoTrackingAsync(Guid identityId, Guid postId)
    {
        var postRatingEf =
            await GetEntityRepository()
                .AsNoTracking()
                .Where(x => x.UserIdentityId == identityId && x.KnowledgeBasePostId == postId).FirstOrDefaultAsync();
        return postRatingEf != null ? mapper.Map<KnowledgeBasePostRating>(postRatingEf) : null;
    }

    public async Task<KnowledgeBaseAvgPostRateDto> GetAvgAsync(Guid postId)
    {
        // Only records with a Rate are counted, so records that hold just a like flag do not pull
        // the average down.
        var q = GetEntityRepository().Where(x => x.KnowledgeBasePostId == postId && x.Rate != null);
        var c = await q.CountAsync();
        // With no rated records, the result is Count 0 and AvgValue 0 rather than a null average.
        if (c < 1)
            return new KnowledgeBaseAvgPostRateDto()
            {
                Count = c,
                AvgValue = 0
            };
        // Rounded to two places, e.g. rates 4, 5 and 5 average 4.666… and are reported as 4.67.
        var val = await q.AverageAsync(x => x.Rate);
        return new KnowledgeBaseAvgPostRateDto()
        {
            Count = c,
            AvgValue = Math.Round(val!.Value, 2)
        };
    }

    public async Task AddOrUpdateAsync(Guid identityId, Guid postId, double value,
        List<KnowledgeBaseDataAccessLevel> accessLevels = null)
    {
        // An existing record keeps its Id and IsLiked value; only Rate is overwritten.
        var previousPostRating = await GetAsNoTrackingAsync(identityId, postId);
        if (previousPostRating != null)
        {
            previousPostRating.Rate = value;
            await EditAsync(previousPostRating);
            return;
        }

        await AddAsync(new KnowledgeBasePostRating()
        {
            Id = Guid.NewGuid(),
            UserIdentityId = identityId,
            KnowledgeBasePostId = postId,
            Rate = value,
        });
    }

    /// <summary>
    /// A null postRating creates a new record with IsLiked set and Rate unset, so GetAvgAsync does
    /// not count it; passing isLiked as null clears the flag but keeps the record.
    /// </summary>
    public async Task UpdateLikeValue(KnowledgeBasePostRating postRating, Guid identityId, Guid postId, bool? isLiked)
    {
        if (postRating != null)
        {
            postRating.IsLiked = isLiked;
            await EditAsync(postRating);
            return;
        }

        await AddAsync(new KnowledgeBasePostRating()
        {
            Id = Guid.NewGuid(),
            UserIdentityId = (identityId),
            KnowledgeBasePostId = (postId),
            IsLiked = isLiked,
        });
    }

    public async Task<KnowledgeBaseAvgPostRateDto> GetKbLikeSummary(Guid postId)
    {
        // Two separate count queries; records whose IsLiked is null fall into neither count.
        var liked = await GetEntityRepository().Where(x => x.KnowledgeBasePostId == postId && x.IsLiked != null)
            .CountAsync(x => x.IsLiked.Value);
        var disliked = await GetEntityRepository().Where(x => x.KnowledgeBasePostId == postId && x.IsLiked != null)
            .CountAsync(x => !x.IsLiked.Value);
        return new KnowledgeBaseAvgPostRateDto()
        {
            LikeCount = liked,
            DislikeCount = disliked,
        };
    }

    /// <summary>
    /// Picks the post's record with the newest LastUpdatedDate, whether a rate or a like change
    /// touched it last.
    /// </summary>
    public async Task<KnowledgeBasePostRating> GetLatest(Guid postId)
    {
        var rate = await GetEntityRepository().Where(x => x.KnowledgeBasePostId == postId)
            .OrderByDescending(x => x.LastUpdatedDate).FirstOrDefaultAsync();
        return rate != null ? mapper.Map<KnowledgeBasePostRating>(rate) : null;
    }

    /// <summary>
    /// Looks across all posts, not one; yields null when the table is empty or the newest record
    /// has no Rate.
    /// </summary>
    public async Task<double?> GetLatestValue() =>
        await GetEntityRepository()
            .OrderByDescending(x => x.LastUpdatedDate)
            .Select(x => x.Rate)
            .FirstOrDefaultAsync();
}
