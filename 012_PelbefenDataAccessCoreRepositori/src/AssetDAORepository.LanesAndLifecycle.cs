/*
 * Reads asset hierarchy, relation and tree-grid data through Context, and writes removal stamps or
 * deletes rows through identityContext with set-based EF Core statements. Process views start from
 * hierarchy rows whose Type id equals a process id. They load those rows in one or two queries,
 * then group and recurse in memory to build lanes of memoized card nodes. Tree-grid requests
 * arrive as "kind:id" node ids and are sent to root, organization, type or asset-list queries,
 * whose node ids feed the next request. The asset lists share one visibility rule built from the
 * worker's current organization units, a fallback user organization and the worker's site
 * locations.
 */
using System.Collections.Concurrent;
using AutoMapper;
using LinqKit;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Query;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.AssetManagement.Assets;
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Web.DTO.CMDB.Asset;
using Pelbefen.Web.DTO.CMDB.Asset.TreeGrid;
using System.Linq.Dynamic.Core;
using Z.Expressions;
namespace Pelbefen.DataAccess.Core.Repositories;

public partial class AssetDAORepository : CRUDDAORepository<Asset, AssetEF>
{
    /// <summary>
    /// Stamps the removal person, user id and time on every asset whose LicenseInventoryId equals
    /// licenseInventoryId, so one call can mark several assets that share an inventory entry.
    /// </summary>
    public async Task UpdateAssetLicenseHistoryAttributesAsync(
        Guid assetId,
        Guid licenseInventoryId,
        string personFullName,
        Guid? identityId,
        CancellationToken ct)
    {
        // ExecuteUpdateAsync issues a single UPDATE in the database without loading entities, so
        // AssetEF instances already tracked by identityContext keep their old removal values until
        // they are reloaded.
        await identityContext.Set<AssetEF>()
            .Where(x => x.LicenseInventoryId == licenseInventoryId)
            .ExecuteUpdateAsync(x => x
                    .SetProperty(x => x.RemovedBy, personFullName)
                    .SetProperty(x => x.RemovedByUserId, identityId)
                    .SetProperty(x => x.RemovedDate, DateTime.UtcNow),
                ct);
    }

    /// <summary>
    /// Stamps RemovedBy, RemovedByUserId and RemovedDate on the one asset with this id; an id that
    /// matches nothing updates zero rows and raises no error.
    /// </summary>
    public async Task UpdateAssetHardwareAttributesAsync(
        Guid assetId,
        string personFullName,
        Guid? identityId,
        CancellationToken ct)
    {
        // The time is taken in UTC, and personFullName and identityId are written as given, so a
        // null identityId stores null in RemovedByUserId.
        await identityContext.Set<AssetEF>()
            .Where(x => x.Id == assetId)
            .ExecuteUpdateAsync(x => x
                    .SetProperty(x => x.RemovedBy, personFullName)
                    .SetProperty(x => x.RemovedByUserId, identityId)
                    .SetProperty(x => x.RemovedDate, DateTime.UtcNow),
                ct);
    }
    /// <summary>
    /// Returns the distinct license ids found in the packed attribute values of the given assets.
    /// Each asset read contributes either a parsed Guid or null, and Distinct keeps at most one
    /// null, so the list holds a null whenever some asset had no parseable entry.
    /// </summary>
    public async Task<List<Guid?>> GetLicenseIdInAssetsAsync(List<Guid?> assetIds, CancellationToken cancellationToken)
    {
        // Filtering and projection run in SQL: assetIds becomes an IN list, assets without an
        // attribute or attribute Code are dropped, and only the code and the raw AttributeValue
        // string come back for parsing on the client.
        var assets = await Context.Set<AssetEF>()
            .AsNoTracking()
            .Include(a => a.Attribute)           
            .Where(a =>
                assetIds.Contains(a.Id) &&
                a.Attribute != null &&
                a.Attribute.Code != null)
            .Select(a => new
            {
                a.Attribute.Code,
                a.AttributeValue
            })
            .ToListAsync(cancellationToken);

        // Each materialized row is parsed in memory; a null AttributeValue maps straight to null.
        var parsed = assets
            .Select(x =>
            {
                // Format pozycji: "{attributeGuid},{value};{attributeGuid},{value};..."
               
                if (x.AttributeValue == null)
                    return (Guid?)null;

                // Splitting on ';' gives one "attributeGuid,value" entry per element; a value with
                // no ';' yields a single entry.
                var value = x.AttributeValue.Split(';');
                // The first entry whose text contains the fixed attribute guid, ignoring case, is
                // taken; Contains matches anywhere in the entry, not only at its start.
                var aValue = value.FirstOrDefault(p =>
                    p.Contains("790586ac-bf1b-42ab-bbce-94f76915dd0c", StringComparison.OrdinalIgnoreCase));

                // No entry for that attribute means this asset contributes null.
                if (aValue == null)
                    return (Guid?)null;

                // Splitting on ',' puts the attribute guid at index 0 and the value at index 1.
                var parts = aValue.Split(',');
                // ElementAtOrDefault returns null when the entry has no comma, and Guid.TryParse
                // then fails, giving null.
                var valuePart = parts.ElementAtOrDefault(1);
                    

                // Worked case: an entry "<attribute guid>,<license guid>" yields that license
                // guid, while "<attribute guid>,abc" or a bare "<attribute guid>" yields null.
                return Guid.TryParse(valuePart, out var licenseId)
                    ? (Guid?)licenseId
                    : (Guid?)null;
            })
            .Distinct()
            .ToList();

        return parsed;
    }
    /// <summary>
    /// Stamps the removal person, user id and UTC time on the asset matched by Id, the same stamp
    /// as the hardware variant.
    /// </summary>
    public async Task UpdateAssetLicenseAttributesAsync(
    Guid assetId,
    Guid? licenseInventoryId,
    string personFullName,
    Guid? identityId,
    CancellationToken ct)
    {
        await identityContext.Set<AssetEF>()
            .Where(x => x.Id == assetId)
            .ExecuteUpdateAsync(x => x
                    .SetProperty(x => x.RemovedBy, personFullName)
                    .SetProperty(x => x.RemovedByUserId, identityId)
                    .SetProperty(x => x.RemovedDate, DateTime.UtcNow),
                ct);
    }

    /// <summary>
    /// Builds lane groups of direct hierarchy children keyed by parent id: children are grouped by
    /// their asset type's dictionary name, and each group becomes one AssetRelationsTreeGrid with a
    /// packed items string. The filter needs the hierarchy Type id to be both in procesIds and
    /// equal to relationParentType, so the dictionary has at most one key, relationParentType, and
    /// is empty when procesIds lacks it.
    /// </summary>
    public async Task<Dictionary<Guid, List<AssetRelationsTreeGrid>>> GetAssetChildrenLaneGridAsync(Guid relationParentType, Guid relationChildType, List<Guid> procesIds, CancellationToken ct)
    {
        try
        {
            // Nowa implementacja: relacja hierarchii (AssetType.Hierarchy) definiuje bezpośrednie dzieci w liniach.
            // Dla Type == relationParentType pobieramy rekordy, które w Hierarchy mają Assets == relationChildType
            // oraz Assets.AssetType == relationParentType. Linia = element hierarchii, tylko bezpośrednie dzieci.

            var idsSet = (procesIds ?? new List<Guid>()).Where(x => x != Guid.Empty).Distinct().ToList();

            // Project the hierarchy children as projection descriptors so EF Core can translate
            // the Select to SQL. We execute the query asynchronously and materialize the anonymous
            // projection into a typed `ProcessChildDto` record using LINQ (in-memory) so subsequent
            // grouping and field access are efficient and strongly typed.
            var query = Context.Set<AssetHierarchyEF>()
                .AsNoTracking()
                .Where(h => idsSet.Contains(h.Type!.Id)
                            && h.Type!.Id == relationParentType
                            && h.Assets!.Type!.Id == relationChildType)
                .Select(h => new {
                    HType = h.Type,
                    AssetId = h.Assets!.Id,
                    AssetLabel = h.Assets!.Caption,
                    DictionaryName = h.Assets!.AssetType!.AssetToObjectDictionaryEntry!.Dictionary!.Name
                });

            // The query runs here; each row carries the hierarchy Type entity, the child asset id
            // and caption, and the dictionary name, which can be null when a link in that
            // navigation chain is missing.
            var rows = await query.ToListAsync(ct);
            // Typed DTO helper
            static ProcessChildDto ToDto(dynamic r) => new ProcessChildDto(r.HType, r.AssetId, r.AssetLabel, r.DictionaryName);

            // Rows are grouped first by the Type id carried into each DTO, then by dictionary
            // name. A null name becomes eight dashes, and every dash in the key becomes an
            // underscore. Example: name "Net-Core" with children (a1, Router) and (a2, Switch)
            // gives Key "Net_Core" and items "a1,Router;a2,Switch", and a null name gives Key
            // "________".
            var grouped = rows.Select(r => ToDto(r))
                .GroupBy(p => p.Process.Id)
                .ToDictionary(g => g.Key, g => g
                    .GroupBy(x => x.DictionaryName ?? "--------")
                    .Select(z => new AssetRelationsTreeGrid
                    {
                        Key = z.Key.Replace("-", "_"),
                        items = string.Join(';', z.Select(r => $"{r.AssetId},{r.AssetLabel}"))
                    })
                    .ToList());

            return grouped;
        }
        catch (Exception ex)
        {
            throw;
        }
    }
    /// <summary>
    /// Returns the lanes of cards for one process. laneMode "none" yields one lane whose cards come
    /// from the process's hierarchy rows keyed by asset id. Any other mode, including the default
    /// "actor", yields one lane per child type under the process, with cards built recursively by
    /// type id.
    /// </summary>
    public async Task<List<AssetTreeGridLaneNodeDto>> GetLaneTreeProcessScopedAsync(Guid processId, string laneMode, Guid? topActorTypeId, CancellationToken ct)
    {
        // A null or blank laneMode defaults to "actor"; otherwise it is trimmed and lower-cased,
        // so " None " selects the flat branch.
        laneMode = string.IsNullOrWhiteSpace(laneMode) ? "actor" : laneMode.Trim().ToLowerInvariant();

        // An unknown processId returns an empty list before any hierarchy query runs.
        var processExists = await Context.Set<AssetEF>()
            .AsNoTracking()
            .AnyAsync(x => x.Id == processId, ct);
        if (!processExists)
            return [];

        if (laneMode == "none")
        {
            // Hierarchy rows whose Type id equals processId name the first-level children; rows
            // without a child asset are dropped, and Distinct removes repeated child entities in
            // SQL.
            var firstLevelChildren = await Context.Set<AssetHierarchyEF>()
                .AsNoTracking()
                .Where(h => h.Type != null && h.Type.Id == processId)
                .Select(h => new
                {
                    ChildAsset = h.Assets
                })
                .Where(x => x.ChildAsset != null)
                .Distinct()
                .ToListAsync(ct);

            // Empty ids are discarded, and DistinctBy keeps each child id once in the order the
            // query returned it; display order is set later.
            var level1Ids = firstLevelChildren
                .Select(x => x.ChildAsset!.Id)
                .Where(x => x != Guid.Empty)
                .DistinctBy(x => x)
                .ToList();

            // AssetId is the parent side and ChildAssetId the child side of each row, so each key
            // in childrenByParent maps to the entries of its children.
            var allProcessNodes = await Context.Set<AssetHierarchyEF>()
                .AsNoTracking()
                .Where(h => h.Type != null && h.Type.Id == processId)
                .Select(h => new
                {
                    AssetId = h.Type!.Id,
                    AssetLabel = h.Assets!.Caption,
                    ChildAssetId = h.Assets.Id,
                    ChildAssetLabel = h.Assets.Caption
                })
                .ToListAsync(ct);

            // Every row here has Type id processId, so AssetId is processId on each row and this
            // dictionary has at most one key, processId. Its list holds distinct (Id, Label) pairs
            // sorted by label ignoring case, with a blank caption replaced by the id text.
            var childrenByParent = allProcessNodes
                .GroupBy(x => x.AssetId)
                .ToDictionary(
                    g => g.Key,
                    g => g.Select(x => (
                        Id: x.ChildAssetId,
                        Label: !string.IsNullOrWhiteSpace(x.ChildAssetLabel) ? x.ChildAssetLabel! : x.ChildAssetId.ToString()
                    )).Distinct().OrderBy(x => x.Label, StringComparer.OrdinalIgnoreCase).ToList()
                );

            // Label per first-level child: the caption of the first row for that child, or the id
            // text when that caption is blank.
            var level1Labels = allProcessNodes
                .Where(x => level1Ids.Contains(x.ChildAssetId))
                .GroupBy(x => x.ChildAssetId)
                .ToDictionary(
                    g => g.Key,
                    g =>
                    {
                        var first = g.FirstOrDefault();
                        return first != null && !string.IsNullOrWhiteSpace(first.ChildAssetLabel)
                            ? first.ChildAssetLabel!
                            : g.Key.ToString();
                    }
                );

            // Cache of built cards keyed by asset id, shared by every BuildCardNode call in this
            // request, so an asset reached by several paths becomes one node instance.
            var cards = new Dictionary<Guid, AssetCardNodeDto>();

            // Returns a Composite card when childrenByParent has a non-empty list for the id, and
            // a Simple card otherwise; every card gets processId as its AssetTypeId and a label
            // that falls back to the id text.
            AssetCardNodeDto BuildCardNode(Guid childAssetId, string childAssetLabel)
            {
                // A cached card is returned unchanged, so a different label passed on a later call
                // is not applied.
                if (cards.TryGetValue(childAssetId, out var cached))
                    return cached;

                if (childrenByParent.TryGetValue(childAssetId, out var children) && children.Count > 0)
                {
                    var composite = new AssetCardNodeDto
                    {
                        Kind = AssetCardNodeKind.Composite,
                        AssetTypeId = processId,
                        AssetId = childAssetId,
                        Label = string.IsNullOrWhiteSpace(childAssetLabel) ? childAssetId.ToString() : childAssetLabel,
                        Children = []
                    };

                    // The composite is cached before its children are built, so a child list that
                    // leads back to this id returns this same node instead of recursing without
                    // end.
                    cards[childAssetId] = composite;
                    // Children keep the label order of their childrenByParent list.
                    composite.Children = children.Select(x => BuildCardNode(x.Id, x.Label)).ToList();
                    return composite;
                }

                var simple = new AssetCardNodeDto
                {
                    Kind = AssetCardNodeKind.Simple,
                    AssetTypeId = processId,
                    AssetId = childAssetId,
                    Label = string.IsNullOrWhiteSpace(childAssetLabel) ? childAssetId.ToString() : childAssetLabel
                };

                // Simple cards are cached too, so repeat visits return the same instance.
                cards[childAssetId] = simple;
                return simple;
            }

            // The flat mode always returns exactly one lane, with a node id ending in ":none" and
            // a fixed caption.
            var lane = new AssetTreeGridLaneNodeDto
            {
                NodeId = $"process:{processId}:none",
                Kind = Web.DTO.CMDB.Asset.TreeGrid.AssetTreeNodeKind.Lane,
                CardType = AssetTreeGridCardType.Simple,
                Label = "Procesy",
                ProcessId = processId
            };

            // Ids with a non-empty child list come first, because OrderByDescending puts true
            // before false, then ids sort by label ignoring case. Example: "beta" with children,
            // then "Alpha" and "gamma" without, gives beta, Alpha, gamma.
            foreach (var childId in level1Ids.OrderByDescending(x => childrenByParent.ContainsKey(x) && childrenByParent[x].Count > 0).ThenBy(x => level1Labels.GetValueOrDefault(x, x.ToString()), StringComparer.OrdinalIgnoreCase))
            {
                // Ids missing from level1Labels use their id text as label.
                var label = level1Labels.GetValueOrDefault(childId, childId.ToString());
                lane.Cards.Add(BuildCardNode(childId, label));
            }

            // The lane is returned even when it holds no cards.
            return [lane];
        }

        // For every mode except "none": first-level rows under the process, each with the child's
        // Type, its AssetType id and name, and its dictionary name. Rows whose child has no Type
        // are dropped, and Distinct runs on the whole projection in SQL.
        var processLevelRows = await Context.Set<AssetHierarchyEF>()
            .AsNoTracking()
            .Where(h => h.Type != null && h.Type.Id == processId)
            .Select(h => new
            {
                ChildAsset = h.Assets,
                ChildType = h.Assets!.Type,
                ChildAssetId = h.Assets!.Id,
                ChildAssetLabel = h.Assets.Caption,
                h.Assets!.AssetType!.Id,
                h.Assets!.AssetType!.Name,
                DictionaryName = h.Assets.AssetType!.AssetToObjectDictionaryEntry!.Dictionary!.Name,
                LaneTypeId = h.Assets!.AssetType!.Id
            })
            .Where(x => x.ChildType != null)
            .Distinct()
            .ToListAsync(ct);

        // This query has no filter, so every hierarchy row is read; typeLabels, childrenByType and
        // level1Types are all derived from this one list in memory.
        var allByChildType = await Context.Set<AssetHierarchyEF>()
            .AsNoTracking()
            .Select(h => new
            {
                Type = h.Type!,
                AssetId = h.Assets!.Id,
                AssetLabel = h.Assets.Caption,
                DictionaryName = h.Assets.AssetType!.AssetToObjectDictionaryEntry!.Dictionary!.Name,
                ChildTypeId = h.Assets.Type!.Id,
                ChildTypeName = h.Assets.Type.Name
            })
            .ToListAsync(ct);

        // Lane label per Type id: the Type name of the group's first row, or the id text when that
        // name is blank; rows without a Type are skipped.
        var typeLabels = allByChildType
            .Where(x => x.Type != null)
            .GroupBy(x => x.Type!.Id)
            .ToDictionary(
                g => g.Key,
                g =>
                {
                    var first = g.FirstOrDefault();
                    return first != null && !string.IsNullOrWhiteSpace(first.Type.Name)
                        ? first.Type.Name!
                        : g.Key.ToString();
                }
            );

        // Children per Type id, as distinct tuples of asset id, caption, dictionary name and the
        // child's own Type id and name; BuildProcessCard recurses through this map by Type id.
        var childrenByType = allByChildType
            .GroupBy(x => x.Type!.Id)
            .ToDictionary(
                g => g.Key,
                g => g
                    .Select(x => (
                        AssetId: x.AssetId,
                        AssetLabel: x.AssetLabel,
                        DictionaryName: x.DictionaryName,
                        ChildTypeId: x.ChildTypeId,
                        ChildTypeName: x.ChildTypeName
                    ))
                    .Distinct()
                    .ToList()
            );

        // One lane per distinct child Type id among the rows whose Type id is processId.
        var level1Types = allByChildType
            .Where(x => x.Type != null && x.Type.Id == processId)
            .Select(x => x.ChildTypeId)
            .Distinct()
            .ToList();

        // Cache of built cards keyed by "typeId:assetId", for example "<type guid>:<asset guid>",
        // so the same asset under two type ids gives two cards while repeats of one pair share a
        // node.
        var cardByPair = new Dictionary<string, AssetCardNodeDto>();

        // Builds the card for an asset under a type key: Composite when childrenByType has entries
        // for childTypeId, Simple otherwise. Children are looked up by the type key, not by the
        // asset, so every asset built under the same type key gets the same child list.
        AssetCardNodeDto BuildProcessCard(Guid childTypeId, Guid childAssetId, string childAssetLabel, string? dictionaryName)
        {
            var key = $"{childTypeId}:{childAssetId}";
            if (cardByPair.TryGetValue(key, out var cached))
                return cached;

            var hasChildren = childrenByType.TryGetValue(childTypeId, out var children) && children.Count > 0;

            if (hasChildren)
            {
                var composite = new AssetCardNodeDto
                {
                    Kind = AssetCardNodeKind.Composite,
                    AssetTypeId = childTypeId,
                    AssetId = childAssetId,
                    Label = string.IsNullOrWhiteSpace(childAssetLabel) ? childAssetId.ToString() : childAssetLabel,
                    LayerName = dictionaryName,
                    Children = []
                };

                // The node is cached before the loop over children, so a type chain that cycles
                // back to this pair returns the node under construction rather than recursing
                // forever.
                cardByPair[key] = composite;

                foreach (var child in children)
                {
                    // Each child recurses under its own Type id, with the asset id text used when
                    // the caption is null.
                    var childCard = BuildProcessCard(child.ChildTypeId, child.AssetId, child.AssetLabel ?? child.AssetId.ToString(), child.DictionaryName);
                    composite.Children.Add(childCard!);
                }

                return composite;
            }

            var simple = new AssetCardNodeDto
            {
                Kind = AssetCardNodeKind.Simple,
                AssetTypeId = childTypeId,
                AssetId = childAssetId,
                Label = string.IsNullOrWhiteSpace(childAssetLabel) ? childAssetId.ToString() : childAssetLabel,
                LayerName = dictionaryName
            };

            // Leaf cards are cached as well.
            cardByPair[key] = simple;
            return simple;
        }

        var lanes = new Dictionary<Guid, AssetTreeGridLaneNodeDto>();
        // Lanes are created in order of type label ignoring case, with the id text used for a type
        // that has no label.
        foreach (var childTypeId in level1Types.OrderBy(x => typeLabels.GetValueOrDefault(x, x.ToString()), StringComparer.OrdinalIgnoreCase))
        {
            var typeLabel = typeLabels.GetValueOrDefault(childTypeId, childTypeId.ToString());
            // Lane node ids take the form "process:{processId}:{childTypeId}", one lane per child
            // type for the process.
            var lane = new AssetTreeGridLaneNodeDto
            {
                NodeId = $"process:{processId}:{childTypeId}",
                Kind = Web.DTO.CMDB.Asset.TreeGrid.AssetTreeNodeKind.Lane,
                CardType = AssetTreeGridCardType.Simple,
                Label = typeLabel,
                AssetTypeId = childTypeId,
                ProcessId = processId,
                ParentAssetTypeId = null
            };

            // The lane's first-level rows are those whose child Type id equals the lane's type id,
            // de-duplicated by child asset id, caption, dictionary name and AssetType id.
            var level1 = processLevelRows
                .Where(x => x.ChildType != null && x.ChildType.Id == childTypeId)
                .GroupBy(x => new
                {
                    x.ChildAssetId,
                    x.ChildAssetLabel,
                    x.DictionaryName,
                    x.Id
                })
                .Select(g => new
                {
                    g.Key.ChildAssetId,
                    g.Key.ChildAssetLabel,
                    g.Key.DictionaryName,
                    AssetTypeId = g.Key.Id
                })
                .Distinct()
                .ToList();

            foreach (var child in level1)
            {
                // The card is keyed by the row's AssetType id, not the lane's Type id, so its
                // children come from childrenByType under that AssetType id.
                var childCard = BuildProcessCard(child.AssetTypeId, child.ChildAssetId, child.ChildAssetLabel ?? child.ChildAssetId.ToString(), child.DictionaryName);
                if (childCard == null)
                    continue;

                lane.Cards.Add(childCard);
            }

            // level1Types is distinct, so each lane key is written once.
            lanes[childTypeId] = lane;
        }

        return lanes.Values.ToList();
    }
    /// <summary>
    /// Collects the direct children of a process for a grid: Level1 comes from one query, and
    /// ProcessChildren and ChildrenByParentType come from a second query that also requires the
    /// child's Type. An unknown processId returns a result with only ProcessId set.
    /// </summary>
    public async Task<ProcessNodesGridResult> GetProcessNodesGridAsync(Guid processId, CancellationToken ct)
    {
        var processExists = await Context.Set<AssetEF>()
            .AsNoTracking()
            .AnyAsync(x => x.Id == processId, ct);

        if (!processExists)
            return new ProcessNodesGridResult { ProcessId = processId };

        // Direct children are hierarchy rows whose Type id is processId and whose child asset has
        // a Type; Distinct applies to the whole projection in SQL.
        var directChildren = await Context.Set<AssetHierarchyEF>()
            .AsNoTracking()
            .Where(h => h.Type != null && h.Type.Id == processId)
            .Select(h => new
            {
                Direct = h.Assets!,
                DirectType = h.Assets!.Type,
                DirectAssetId = h.Assets!.Id,
                DirectAssetLabel = h.Assets.Caption,
                h.Assets!.AssetType!.Id,
                h.Assets!.AssetType!.Name
            })
            .Where(x => x.DirectType != null)
            .Distinct()
            .ToListAsync(ct);

        // ParentAssetId is the hierarchy Type id, which the filter fixes to processId, so every
        // link shares one parent id.
        var childOfProcessLinks = await Context.Set<AssetHierarchyEF>()
            .AsNoTracking()
            .Where(h => h.Type != null
                        && h.Type.Id == processId
                        && h.Assets!.Type != null)
            .Select(h => new
            {
                ParentAssetId = h.Type!.Id,
                ChildAssetId = h.Assets!.Id,
                ChildAssetLabel = h.Assets.Caption,
                ChildTypeId = h.Assets.Type!.Id,
                ChildTypeName = h.Assets.Type!.Name,
                ChildDictionaryName = h.Assets.AssetType!.AssetToObjectDictionaryEntry!.Dictionary!.Name
            })
            .Distinct()
            .ToListAsync(ct);

        // Second level: direct children treated as parents for deeper levels.
        var childrenByParentType = childOfProcessLinks
            .GroupBy(x => x.ParentAssetId)
            .ToDictionary(
                g => g.Key,
                g => g.Select(r => new
                {
                    r.ChildAssetId,
                    r.ChildAssetLabel,
                    r.ChildTypeId,
                    r.ChildTypeName,
                    r.ChildDictionaryName
                }).DistinctBy(x => x.ChildAssetId)
                  .ToList());

        // ChildrenByParentType therefore has at most one key, processId, and its list holds each
        // child asset once, because DistinctBy on ChildAssetId keeps the first row.
        return new ProcessNodesGridResult
        {
            ProcessId = processId,
            Level1 = directChildren.Select(r => new ProcessNodeLevel1Dto
            {
                ChildAssetTypeId = r.DirectAssetId,
                ChildAssetId = r.DirectAssetId,
                ChildAssetLabel = r.DirectAssetLabel
            }).ToList(),
            ProcessChildren = childOfProcessLinks.Select(r => new ProcessNodeChildrenDto
            {
                ParentAssetTypeId = r.ParentAssetId,

                ChildAssetTypeId = r.ChildAssetId,
                ChildAssetId = r.ChildAssetId,
                ChildAssetLabel = r.ChildAssetLabel
            }).ToList(),
            ChildrenByParentType = childrenByParentType
        };
    }

    /// <summary>
    /// Builds relation grid entries from asset-to-asset links read in either direction. The side
    /// whose Type id is relationParentType and in procesIds is the parent, and the other side must
    /// have Type id relationChildType. The result maps each parent type id to its type name and its
    /// children, grouped by plant caption or by dictionary name.
    /// </summary>
    public async Task<Dictionary<Guid, RelationAssets>> GetAssetChildrenGridAsync(Guid relationParentType, Guid relationChildType, List<Guid> procesIds, CancellationToken ct)
    {
        try
        {
            // Optymalizacja: wykonujemy zapytanie z przefiltrowaniem po Id w bazie
            var idsSet = procesIds.Where(x => x != Guid.Empty).ToHashSet();

            // The two OR branches cover a link stored as (parent, child) and as (child, parent);
            // both tie the parent side to relationParentType, so at most one dictionary key can
            // appear.
            var query = Context.Set<AssetAssetEF>()
                .AsNoTracking()
                .Where(h => (idsSet.Contains(h.Assets.Type!.Id)
                             && h.Assets.Type!.Id == relationParentType
                             && h.Assets2!.Type!.Id == relationChildType)
                      || (idsSet.Contains(h.Assets2.Type!.Id)
                             && h.Assets2.Type!.Id == relationParentType
                             && h.Assets.Type!.Id == relationChildType))
                .Select(h => new
                {
                    HType = h.Assets.Type!.Id == relationParentType ? h.Assets.Type : h.Assets2!.Type,
                    AssetType = h.Assets.Type!.Id == relationParentType ? h.Assets : h.Assets2!,
                    Asset = h.Assets.Type!.Id == relationParentType ? h.Assets2 : h.Assets,
                    DictionaryName = h.Assets.Type!.Id == relationParentType
                        ? h.Assets2!.AssetType!.AssetToObjectDictionaryEntry!.Dictionary!.Name
                        : h.Assets.AssetType!.AssetToObjectDictionaryEntry!.Dictionary!.Name
                });

            // The projection's ternaries pick the sides by testing the first asset's type against
            // relationParentType; when both assets have that type, the first asset is taken as
            // parent.
            var assetRows = await query.ToListAsync(ct);

            // Groups are keyed by parent type and whether a plant is set. Both come from the parent
            // type, so each parent type id yields a single group.
            var grouped = assetRows
                .GroupBy(h => new
                {
                    HAssetId = h.HType!.Id,
                    HAssetLabel = h.HType!.Name,
                    HasPlant = h.HType.AssetsPlant != null
                })
                .ToDictionary(
                    g => g.Key.HAssetId,
                    g =>
                    {
                        // When the parent type has a plant, children are grouped by that plant and
                        // keyed by its caption. Otherwise they are grouped by dictionary name,
                        // with null mapped to dashes and dashes to underscores. Within a group
                        // children are de-duplicated by asset id and packed as "id,caption" joined
                        // by ';'. Example: assets a1 "Pump" seen twice and a2 "Valve" give
                        // "a1,Pump;a2,Valve".
                        var childNodes = g.Key.HasPlant
                            ? g.GroupBy(z => z.HType.AssetsPlant).Select(x => new AssetRelationsTreeGrid
                              {
                                  Key = x.Key!.Caption!,
                                  items = string.Join(';', x.GroupBy(z => z.Asset!.Id).Select(z => $"{z.Key.ToString()},{z.FirstOrDefault()?.Asset!.Caption}"))
                              })
                            : g.GroupBy(x => x.DictionaryName ?? "--------").Select(x => new AssetRelationsTreeGrid
                              {
                                  Key = x.Key.Replace("-", "_"),
                                  items = string.Join(';', x.GroupBy(x => x.Asset!.Id).Select(x => $"{x.Key.ToString()},{x.FirstOrDefault()?.Asset!.Caption}"))
                              });

                        // The node's items holds the group's first parent asset as "internalId,label".
                        // Only its Key and children are copied into the result.
                        var current = new AssetRelationsTreeGrid
                        {
                            Key = g.Key.HAssetLabel,
                            items = $"{g.First().AssetType.Id},{g.Key.HAssetLabel}",
                            children = childNodes.ToList()
                        };

                        // RelationAssets takes the parent type name as type and the child groups
                        // as children.
                        return new RelationAssets
                        {
                            type = current.Key,
                            children = current.children
                        };
                    }
                );

            return grouped;
        }
        catch (Exception ex)
        {
            throw;
        }
    }

    


    /// <summary>
    /// Deletes every AssetEF row whose ParentAssetId or ChildAssetId is assetId, in one DELETE
    /// statement and without loading entities; rows already tracked by identityContext are not
    /// updated.
    /// </summary>
    public async Task RemoveAllAssetRelationAttributesAsync(Guid assetId, CancellationToken ct)
    {
        await identityContext.Set<AssetEF>()
            .Where(x =>
                x.ParentAssetId == assetId ||
                x.ChildAssetId == assetId
            )
            .ExecuteDeleteAsync(ct);
    }
    /// <summary>
    /// Builds one card per asset attached to the process by a hierarchy row. Each card carries the
    /// asset's type, its other hierarchy links grouped by Type, and its attribute values with their
    /// format and list values.
    /// </summary>
    public async Task<List<AssetProjectionDto>> GetAssetCardsByProcessIdAsync(Guid processId, CancellationToken ct)
    {
       

        // The hierarchy rows and their related data are loaded first. The nested groupings and
        // DistinctBy then run in memory on the shared entity instances.
        var hierarchies = await Context.Set<AssetHierarchyEF>()
            .AsNoTrackingWithIdentityResolution()
            .Include("Assets.AssetType")
            .Include("Assets.AssetHierarchy.Type")
            .Include("Assets.AssetHierarchy.Assets.AssetType")
            .Include("Assets.AttributeValues.Attribute.AttributeFormat.ListValues")
            // tylko hierarchie bezpośrednio powiązane z procesem
            .Where(h => h.Type != null && h.Type.Id == processId && h.Assets != null)
            .ToListAsync(ct);

        // ChildItemsCount counts the asset's hierarchy rows whose Type id differs from processId,
        // including rows with no Type, whereas Children skips rows with no Type. Example: rows
        // typed processId, T1, T1 and none give ChildItemsCount 3 and one Children group, T1,
        // whose items are de-duplicated by asset id. Attributes are de-duplicated by Value joined
        // with the format id, so equal values with the same format collapse to the first.
        var result = hierarchies
            // grupowanie po assetcie
            .GroupBy(h => h.Assets!)

            // kolekcja dzieci poza processId
            .Select(g => new AssetProjectionDto
            {
                Id = g.Key.Id,
                Caption = g.Key.Caption,
                AssetType = g.Key.AssetType == null
                    ? null
                    : new AssetTypeProjectionDto
                    {
                        Id = g.Key.AssetType.Id,
                        Name = g.Key.AssetType.Name
                    },
                ChildItemsCount = g.Key.AssetHierarchy!.Count(h => h.Type?.Id != processId),
                Children = g.Key.AssetHierarchy!
                    .Where(h => h.Type != null && h.Type.Id != processId)
                    .GroupBy(h => h.Type)
                    .Select(h => new AssetHierarchicalProjectionDto
                    {
                        Id = h.Key.Id,
                        Caption = h.Key.Name,
                        ChildItems = h.Select(z => new AssetProjectionDto
                        {
                            Id = z.Assets!.Id,
                            Caption = z.Assets!.Caption,
                            AssetType = z.Assets!.AssetType == null
                                ? null
                                : new AssetTypeProjectionDto
                                {
                                    Id = z.Assets.AssetType.Id,
                                    Name = z.Assets.AssetType.Name
                                }
                        })
                        .DistinctBy(x => x.Id)
                        .ToList()
                    })
                    .DistinctBy(x => x.Id)
                    .ToList(),



                Attributes = g.Key.AttributeValues!
                    .Select(av => new AttributeProjectionDto
                    {
                        Name = av.Attribute.Name,
                        Value = av.AttributeValue,
                        Type = av.Attribute.AttributeFormat == null
                            ? null
                            : new AttributeTypeProjectionDto
                            {
                                Id = av.Attribute.AttributeFormat.Id,
                                Name = av.Attribute.AttributeFormat.Name,
                                Code = av.Attribute.AttributeFormat.ListValues.Select(z => new AttributeTypeCodeProjectionDto
                                {
                                    Value = z.Value
                                }).ToList()
                            }
                    })
                    .DistinctBy(x => x.Value + x.Type?.Id)
                    .ToList()
            })
            .DistinctBy(x => x.Id)
            .ToList();

        return result;
    }
    /// <summary>
    /// A nodeId has the form "kind:id", for example "type:{guid}". A blank nodeId returns the root
    /// nodes. A missing or leading colon throws ArgumentException. An id that is not a
    /// Guid makes Guid.Parse throw FormatException for kinds that parse it.
    /// </summary>
    public async Task<List<AssetTreeGridNodeDto>> GetAssetTreeGridNodesAsync(Guid? organizationId, Guid? workerId, string nodeId, CancellationToken ct)
    {
        // A blank node id asks for the top level, which is resolved from organizationId and
        // workerId.
        if (string.IsNullOrWhiteSpace(nodeId))
            return await GetRootNodesAsync(organizationId, workerId, ct);

        // Surrounding whitespace is ignored, and only the first colon splits the id, so any later
        // colons stay in the id part.
        var trimmed = nodeId.Trim();
        var colonIndex = trimmed.IndexOf(':');

        // IndexOf returns -1 when there is no colon and 0 when the colon leads; both are rejected.
        if (colonIndex <= 0)
            throw new ArgumentException("Invalid tree node id", nameof(nodeId));

        // Example: "type:<guid>" gives kind "type" and id "<guid>", and "all-assets:" gives kind
        // "all-assets" with an empty id that this kind never reads.
        var kind = trimmed[..colonIndex];
        var id = trimmed[(colonIndex + 1)..];

        // Kinds are matched case-sensitively. "org" and "organization" share one handler;
        // "all-assets" passes no type id, "assets" passes the parsed one, and the inactive and
        // lifecycle kinds pass no type filter.
        return kind switch
        {
            "org" or "organization" => await GetRootNodesByOrganizationAsync(Guid.Parse(id), workerId, ct),
            "all-assets" => await GetFilteredAssetsAsync(organizationId, workerId, null, ct),
            "type" => await GetAssetTypeNodesAsync(organizationId, workerId, Guid.Parse(id), ct),
            "inactive-assets" => await GetInactiveAssetsAsync(organizationId, workerId, null, ct),
            "lifecycle-new" => await GetNewLifecycleAssetsAsync(organizationId, workerId, null, ct),
            "assets" => await GetFilteredAssetsAsync(organizationId, workerId, Guid.Parse(id), ct),
            _ => throw new ArgumentException($"Unknown tree node kind '{kind}'", nameof(nodeId))
        };
    }

    /// <summary>
    /// Lists, as leaf asset nodes, the assets whose lifecycle progress is in one fixed lifecycle
    /// state. The list can be narrowed by organization and asset type, and is limited to what the
    /// worker can see when the worker has any organization unit.
    /// </summary>
    public async Task<List<AssetTreeGridNodeDto>> GetNewLifecycleAssetsAsync(
        Guid? organizationId,
    Guid? workerId,
    Guid? assetTypeId,
    CancellationToken ct)
    {
            // Site ids assigned to the worker; the workerId != null term makes this list empty
            // when no worker is given.
            var userLocationStructureIds =
             await Context
                .Set<UserLocationEF>()
                .Where(x =>
                    workerId != null &&
                    x.UserId == workerId &&
                    x.StructureType == "Site"
                )
                .Select(x => x.StructureId)
                .ToListAsync(ct);

            // The query is only composed here; the Where calls below add conditions, and nothing
            // runs until the final ToListAsync.
            var query = Context
               .Set<AssetEF>()
               .AsNoTracking()
               .Include(x => x.AssetType)
               .Include(x => x.AssetAttributes)
               .Include(x => x.Organizations)
               .Include(x => x.AssetState)
               .Where(x =>
                   x.AssetLifecycleProgress != null &&
                   x.AssetLifecycleProgress.AssetLifecycleStateId == Guid.Parse("43C5E9A4-AEED-49ED-A628-DED9F7E246FF")
               );


        // A null organizationId leaves organizations unfiltered; otherwise only assets of that
        // organization remain.
        query = query.Where(x =>
            organizationId == null ||
            (x.Organizations != null && x.Organizations.Id == organizationId));

        // A null assetTypeId leaves asset types unfiltered.
        query = query.Where(x =>
            assetTypeId == null ||
                (x.AssetType != null &&
                 x.AssetType.Id == assetTypeId.Value));

        // The worker's current organization units are read from identityContext.
        var currentOus = await identityContext.Set<UserOrganizationEF>()
            .Where(x => x.UserId == workerId && x.IsCurrent)
            .Select(x => x.CurrentOu)
            .ToArrayAsync(ct);

        var userOus = new List<Guid>(currentOus);

        // When the worker has no current unit, the user's own OrganizationId is added if it is
        // set, so the fallback adds at most one entry.
        if (userOus.Count == 0)
        {
            var user = await identityContext.Set<UserEF>()
                .Where(x => x.UserId == workerId)
                .Select(x => x.OrganizationId)
                .FirstOrDefaultAsync(ct);

            if (user != null)
                userOus.Add(user.Value);
        }

        // The visibility rule applies only when userOus is non-empty. An asset passes if an
        // organization was requested, if it has no organization, if its organization is one of the
        // worker's units, or if its location is one of the worker's sites.
        if (userOus.Count > 0)
        {
            var userLocationStructureIdSet = userLocationStructureIds
                .ToHashSet();

            query = query.Where(x =>
                organizationId != null ||
                x.Organizations == null ||
                userOus.Contains(x.Organizations.Id) ||
                (
                    x.AssetAttributes != null &&
                    x.AssetAttributes.AssetLocation != null &&
                    userLocationStructureIdSet.Contains(x.AssetAttributes.AssetLocation.Id)
                )
            );
        }

        // Each node points at its type node as parent and reports no children; an asset without a
        // type or state gets Guid.Empty for that id.
        return await query
            .Select(x => new AssetTreeGridNodeDto
            {
                NodeId = TreeNodeKind.Asset + ":" + x.Id,
                ParentNodeId = TreeNodeKind.Type + ":" + x.AssetType!.Id,
                Kind = AssetTreeNodeKind.Asset,
                OrganizationId = x.Organizations != null ? x.Organizations.Id : null,
                AssetId = x.Id,
                AssetTypeId = x.AssetType != null ? x.AssetType.Id : Guid.Empty,
                AssetStateId = x.AssetState != null ? x.AssetState.Id : Guid.Empty,
                Label = x.Caption,
                ShortLabel = x.AssetType != null ? x.AssetType.ShortName : null,
                Symbol = x.AssetType != null ? x.AssetType.Symbol : null,
                HasChildren = false
            })
            .ToListAsync(ct);
    }

    /// <summary>
    /// Lists, as leaf asset nodes, the assets whose state is flagged Stateless, with the same
    /// organization, asset type and worker visibility filters as the lifecycle list.
    /// </summary>
    public async Task<List<AssetTreeGridNodeDto>> GetInactiveAssetsAsync(
                Guid? organizationId,
                Guid? workerId,
                Guid? assetTypeId,
                CancellationToken ct)
    {

        var userLocationStructureIds =
             await Context
                .Set<UserLocationEF>()
                .Where(x =>
                    workerId != null &&
                    x.UserId == workerId &&
                    x.StructureType == "Site"
                )
                .Select(x => x.StructureId)
                .ToListAsync(ct);


            var query = Context
                .Set<AssetEF>()
                .AsNoTracking()
                .Include(x => x.AssetType)
                .Include(x => x.AssetAttributes)
                .Include(x => x.Organizations)
                .Include(x => x.AssetState)
                .Where(x => x.AssetState != null && x.AssetState.Stateless);
        


        query = query.Where(x =>
            organizationId == null ||
            (x.Organizations != null && x.Organizations.Id == organizationId));

        query = query.Where(x =>
            assetTypeId == null ||
                (x.AssetType != null &&
                 x.AssetType.Id == assetTypeId.Value));

        // The current units and the fallback to the user's organization follow the same steps as
        // in the lifecycle list.
        var currentOus = await identityContext.Set<UserOrganizationEF>()
            .Where(x => x.UserId == workerId && x.IsCurrent)
            .Select(x => x.CurrentOu)
            .ToArrayAsync(ct);

        var userOus = new List<Guid>(currentOus);

        if (userOus.Count == 0)
        {
            var user = await identityContext.Set<UserEF>()
                .Where(x => x.UserId == workerId)
                .Select(x => x.OrganizationId)
                .FirstOrDefaultAsync(ct);

            if (user != null)
                userOus.Add(user.Value);
        }

        if (userOus.Count > 0)
        {
            var userLocationStructureIdSet = userLocationStructureIds
                .ToHashSet();

            query = query.Where(x =>
                 organizationId != null ||
                x.Organizations == null ||
                userOus.Contains(x.Organizations.Id) ||
                    (
                        x.AssetAttributes != null &&
                        x.AssetAttributes.AssetLocation != null &&
                        userLocationStructureIdSet.Contains(x.AssetAttributes.AssetLocation.Id)
                ));
        }

        // Node ids use the literal prefixes "asset:" and "type:", giving "asset:{assetId}" and
        // "type:{typeId}", which GetAssetTreeGridNodesAsync splits at the first colon.
        return await query
            .Select(x => new AssetTreeGridNodeDto
            {
                NodeId = $"asset:{x.Id}",
                ParentNodeId = $"type:{x.AssetType!.Id}",
                Kind = AssetTreeNodeKind.Asset,
                OrganizationId = x.Organizations!.Id,
                AssetId = x.Id,
                AssetTypeId = x.AssetType != null ? x.AssetType.Id : Guid.Empty,
                AssetStateId = x.AssetState != null ? x.AssetState.Id : Guid.Empty,
                Label = x.Caption,
                ShortLabel = x.AssetType!.ShortName,
                Symbol = x.AssetType!.Symbol,
                HasChildren = false
            })
            .ToListAsync(ct);
    }

    /// <summary>
    /// Top-level nodes. With an organization these are the type nodes of that organization; without
    /// one they are three fixed entry nodes followed by organization nodes. A missing or empty
    /// workerId returns an empty list.
    /// </summary>
    private async Task<List<AssetTreeGridNodeDto>> GetRootNodesAsync(Guid? organizationId, Guid? workerId, CancellationToken ct)
    {
        if (organizationId.HasValue)
            return await GetRootNodesByOrganizationAsync(organizationId.Value, workerId, ct);

        if (!workerId.HasValue || workerId.Value == Guid.Empty)
            return [];
        // Here the worker's current units are read through Context, with the same fallback to the
        // user's OrganizationId read from identityContext.
        var userOus =
            await Context.Set<UserOrganizationEF>()
                .Where(x =>
                    x.UserId == workerId &&
                    x.IsCurrent)
                .Select(x => x.CurrentOu)
                .ToListAsync(ct);

        if (userOus.Count == 0)
        {
            var user = await identityContext.Set<UserEF>()
                .Where(x => x.UserId == workerId)
                .Select(x => x.OrganizationId)
                .FirstOrDefaultAsync(ct);

            if (user != null)
                userOus.Add(user.Value);
        }

        // Every asset relation row is loaded; their parent and child organization ids decide which
        // organizations appear.
        var roots = await Context.Set<AssetRelationEF>()
        .AsNoTracking()
        .ToListAsync(ct); 

        // Fixed entry nodes come first: all assets, inactive state and assets awaiting
        // verification, each with HasChildren set and a ShortLabel equal to its node kind.
        var nodes = new List<AssetTreeGridNodeDto>
        {
            new()
            {
                // The trailing colon lets GetAssetTreeGridNodesAsync split this id into a kind and
                // an empty id.
                NodeId = TreeNodeKind.AllAssets + ":",
                ParentNodeId = null,
                Kind = AssetTreeNodeKind.Organization,
                Label = "Wszystkie zasoby",
                ShortLabel = "all-assets",
                HasChildren = true
            },
            new()
            {
                NodeId = TreeNodeKind.InactiveState + ":",
                ParentNodeId = null,
                Kind = AssetTreeNodeKind.Info,
                Label = "Stan nieaktywny",
                ShortLabel = "inactive-assets",
                HasChildren = true
            },
            new()
            {
                NodeId = TreeNodeKind.LifecycleNew + ":",
                ParentNodeId = null,
                Kind = AssetTreeNodeKind.Info,
                Label = "Zasoby do weryfikacji",
                ShortLabel = "lifecycle-new",
                HasChildren = true
            }
        };

        // An organization appears when it is the parent or child in any loaded relation or is one
        // of the worker's units; the in-memory id lists feed the SQL filter, and results are
        // ordered by name.
        var organizations =
            await Context.Set<OrganizationEF>()
                .Where(x =>
                    roots.Select(x => x.ParentOrganizationId).Contains(x.Id) ||
                    roots.Select(x => x.ChildOrganizationId).Contains(x.Id) ||
                    userOus.Contains(x.Id))                
                .OrderBy(x => x.Name)
                .Select(x => new AssetTreeGridNodeDto
                {
                    NodeId = OrganizationNodeId(x.Id),
                    ParentNodeId = null,
                    Kind = AssetTreeNodeKind.Organization,
                    OrganizationId = x.Id,
                    Label = x.Name,
                    ShortLabel = x.ShortName,
                    Symbol = x.Symbol,
                    HasChildren = true
                })
                .ToListAsync(ct);

        // Organization nodes follow the fixed nodes, so the three fixed nodes always lead the
        // list.
        nodes.AddRange(organizations);
        
        return nodes;
    }

    /// <summary>
    /// Top-level type nodes for one organization. Only types with assets the worker can see are
    /// included, and types on the child side of a hierarchy row in scope are left out. A null
    /// workerId throws ArgumentException.
    /// </summary>
    private async Task<List<AssetTreeGridNodeDto>> GetRootNodesByOrganizationAsync(Guid organizationId, Guid? workerId,  CancellationToken ct)
    {
        if (!workerId.HasValue)
        {
            throw new ArgumentException("Invalid worker id", nameof(workerId));
        }

        var userOus =
            await Context.Set<UserOrganizationEF>()
                .Where(x =>
                    x.UserId == workerId &&
                    x.IsCurrent)
                .Select(x => x.CurrentOu)
                .ToListAsync(ct);

        if (userOus.Count == 0)
        {
            var user = await identityContext.Set<UserEF>()
                .Where(x => x.UserId == workerId)
                .Select(x => x.OrganizationId)
                .FirstOrDefaultAsync(ct);

            if (user != null)
                userOus.Add(user.Value);
        }

        // Site ids assigned to the worker, used as the second way an asset becomes visible.
        var userSites =
            await Context.Set<UserLocationEF>()
                .Where(x =>
                    x.UserId == workerId &&
                    x.StructureType == "Site")
                .Select(x => x.StructureId)
                .ToListAsync(ct);

        // Types of assets in this organization that the worker sees through one of their units or
        // through a site location.
        var typeIdsWithAssets =
            await Context.Set<AssetEF>()
                .AsNoTracking()
                .Where(x =>
                    x.Organizations != null &&
                    x.Organizations.Id == organizationId
                )
                .Include(x => x.Organizations)
                .Include(x => x.AssetType)
                .Include(x => x.AssetAttributes)
                .Where(x =>
                    x.AssetType != null &&
                    (
                        userOus.Contains(x.Organizations.Id) ||
                        (
                            x.AssetAttributes != null &&
                            x.AssetAttributes.AssetLocation != null &&
                            userSites.Contains(x.AssetAttributes.AssetLocation.Id)
                        )
                    )
                )
                .Select(x => x.AssetType!.Id)
                .Distinct()
                .ToListAsync(ct);

        // No visible assets means no type nodes and no further queries.
        if (typeIdsWithAssets.Count == 0)
            return [];

        // Parent-side type ids of hierarchy rows that have no organization or belong to this
        // organization.
        var rootTypeIds = await Context.Set<AssetHierarchyEF>()
                .AsNoTracking()
                .Where(x => x.Organizations == null || x.Organizations.Id == organizationId)
                .Select(x => x.Type!.Id)
                .Distinct()
                .ToListAsync(ct);

        // Ids on the child side of rows under those parent types; these are treated as nested
        // types.
        var hierarchyTypeIds = await Context.Set<AssetHierarchyEF>()
                .AsNoTracking()
                .Where(x => rootTypeIds.Contains(x.Type!.Id))
                .Select(x => x.Assets!.Id)
                .Distinct()
                .ToListAsync(ct);

        // Example: visible types A and B with a hierarchy row of Type A and child B leave only A
        // as a root node.
        var visibleTypeIds = typeIdsWithAssets
            .Where(x => !hierarchyTypeIds.Contains(x))
            .ToList();

        var nodes = new List<AssetTreeGridNodeDto>();

        // IsLeafType is true when the type has no plant and no AssetType_AssetType_Asset rows;
        // every node still reports HasChildren.
        nodes.AddRange(await Context.Set<AssetTypeEF>()
            .AsNoTracking()
            .Where(x => visibleTypeIds.Contains(x.Id))
            .OrderBy(x => x.Name)
            .Select(x => new AssetTreeGridNodeDto
            {
                NodeId = TypeNodeId(organizationId, x.Id),
                ParentNodeId = null,
                Kind = AssetTreeNodeKind.AssetType,
                OrganizationId = organizationId,
                AssetTypeId = x.Id,
                Label = x.Name,
                ShortLabel = x.ShortName,
                Symbol = x.Symbol,
                IsLeafType =x.AssetsPlant  == null && !x.AssetType_AssetType_Asset.Any(),
                HasChildren = true
            })
            .ToListAsync(ct));

        return nodes;
    }

    /// <summary>
    /// Child type nodes under assetTypeId: types linked to it by AssetType_AssetType_ParentAsset
    /// rows in scope that are either used by assets of the organization or are the parent type of a
    /// visible hierarchy row. A null organizationId matches rows and assets that have no
    /// organization.
    /// </summary>
    private async Task<List<AssetTreeGridNodeDto>> GetAssetTypeNodesAsync(Guid? organizationId, Guid? workerId, Guid assetTypeId, CancellationToken ct)
    {

        var userOus =
            await Context.Set<UserOrganizationEF>()
                .Where(x =>
                    x.UserId == workerId &&
                    x.IsCurrent)
                .Select(x => x.CurrentOu)
                .ToListAsync(ct);

        if (userOus.Count == 0)
        {
            var user = await identityContext.Set<UserEF>()
                .Where(x => x.UserId == workerId)
                .Select(x => x.OrganizationId)
                .FirstOrDefaultAsync(ct);

            if (user != null)
                userOus.Add(user.Value);
        }

        var userSites =
            await Context.Set<UserLocationEF>()
                .Where(x =>
                    x.UserId == workerId &&
                    x.StructureType == "Site")
                .Select(x => x.StructureId)
                .ToListAsync(ct);

        // Parent type ids from hierarchy rows in the organization scope whose child has a Type and
        // which the worker sees by unit or site; these drive IsLeafType below.
        var parentTypeIds =
            await Context.Set<AssetHierarchyEF>()
                .AsNoTracking()
                .Where(x =>
                    ((organizationId == null && x.Organizations == null) || 
                    x.Organizations.Id == organizationId) &&
                    x.Type != null &&
                    x.Assets.Type != null &&
                    (
                        userOus.Contains(x.Organizations.Id) ||
                        (
                            x.AssetAttributes != null &&
                            x.AssetAttributes.AssetLocation != null &&
                            userSites.Contains(x.AssetAttributes.AssetLocation.Id)
                        )
                    )
                )
                .Select(x => x.Type!.Id)
                .Distinct()
                .ToListAsync(ct);

        // Types used by assets in the same organization scope; this list is not limited by the
        // worker's units or sites.
        var visibleTypeIds =
            await Context.Set<AssetEF>()
                .AsNoTracking()
                .Where(x =>
                    x.AssetType != null &&
                     ((organizationId == null && x.Organizations == null) ||
                      x.Organizations.Id == organizationId))
                .Select(x => x.AssetType!.Id)
                .Distinct()
                .ToListAsync(ct);

        // A type is a leaf when it is not a parent in any visible hierarchy row. Example: child
        // types C1 in parentTypeIds and C2 only in visibleTypeIds give C1 IsLeafType false and C2
        // true.
        return await Context.Set<AssetTypeEF>()
                .AsNoTracking()
                .Where(x =>
                    x.AssetType_AssetType_ParentAsset.Any(x => x.Type!.Id == assetTypeId &&
                     ((organizationId == null && x.Organizations == null) ||
                      x.Organizations.Id == organizationId))
                    && (visibleTypeIds.Contains(x.Id) || parentTypeIds.Contains(x.Id))
                )
                .Select(x => new AssetTreeGridNodeDto
                {
                    NodeId = TypeNodeId(organizationId, x.Id),
                    ParentNodeId = null,
                    Kind = AssetTreeNodeKind.AssetType,
                    OrganizationId = organizationId,
                    AssetTypeId = x.Id,
                    Label = x.Name ?? x.Id.ToString(),
                    IsLeafType = !parentTypeIds.Contains(x.Id),
                    HasChildren = true
                })
                .ToListAsync(ct);
        
    }

    /// <summary>
    /// Overload that restricts by asset state instead of worker visibility; here a null
    /// organizationId removes the organization filter instead of matching rows without one.
    /// </summary>
    private async Task<List<AssetTreeGridNodeDto>> GetAssetTypeNodesAsync(Guid? organizationId, Guid assetTypeId, Guid? assetStateId, CancellationToken ct)
    {
        // Parent type ids from hierarchy rows whose child asset has state assetStateId; a null
        // assetStateId matches no row, because the state must be non-null.
        var parentTypeIds = await Context.Set<AssetHierarchyEF>()
            .AsNoTracking()
            .Where(x => 
                        (organizationId == null || x.Organizations.Id == organizationId) &&
                        x.Type != null &&
                        x.Assets.Type != null &&
                        x.Assets.AssetState != null &&
                        x.Assets.AssetState.Id == assetStateId)
            .Select(x => x.Type!.Id)
            .Distinct()
            .ToListAsync(ct);

        // Types of assets that are in that state and in the organization scope.
        var visibleTypeIds = await Context.Set<AssetEF>()
            .AsNoTracking()
            .Where(x => x.AssetType != null
                && (organizationId == null || x.Organizations.Id == organizationId)
                && x.AssetState != null
                        && x.AssetState.Id == assetStateId)
            .Select(x => x.AssetType!.Id)
            .Distinct()
            .ToListAsync(ct);

        // Same node shape and leaf rule as the worker-scoped overload.
        return await Context.Set<AssetTypeEF>()
                .AsNoTracking()
                .Where(x => x.AssetType_AssetType_ParentAsset.Any(x => x.Type!.Id == assetTypeId
                && (organizationId == null || x.Organizations.Id == organizationId))
                    && (visibleTypeIds.Contains(x.Id) || parentTypeIds.Contains(x.Id)))
                .Select(x => new AssetTreeGridNodeDto
                {
                    NodeId = TypeNodeId(organizationId, x.Id),
                    ParentNodeId = null,
                    Kind = AssetTreeNodeKind.AssetType,
                    OrganizationId = organizationId,
                    AssetTypeId = x.Id,
                    Label = x.Name ?? x.Id.ToString(),
                    IsLeafType = !parentTypeIds.Contains(x.Id),
                    HasChildren = true
                })
                .ToListAsync(ct);

    }

    /// <summary>
    /// Asset leaf nodes of one type in one organization scope. Its first branch matches assets with
    /// no type when assetTypeId is null, and a null organizationId keeps only assets with no
    /// organization.
    /// </summary>
    private async Task<List<AssetTreeGridNodeDto>> GetFilteredAssetsAsync(Guid? organizationId, Guid? workerId, Guid? assetTypeId, CancellationToken ct)
    {

        // Site ids assigned to the worker, empty when workerId is null.
        var userLocationStructureIds =
         await Context
            .Set<UserLocationEF>()
            .Where(x =>
                workerId != null &&
                x.UserId == workerId &&
                x.StructureType == "Site"
            )
            .Select(x => x.StructureId)
            .ToListAsync(ct);

        var query = Context
            .Set<AssetEF>()
            .AsNoTracking()
            
            .Include(x => x.AssetType)
            .Include(x => x.AssetAttributes)
            .Include(x => x.Organizations)
            .Where(x => (assetTypeId == null && x.AssetType == null) || (x.AssetType != null &&
                 x.AssetType.Id == assetTypeId.Value));


        // Unlike the lifecycle and inactive lists, a null organizationId here keeps only assets
        // with no organization.
        query = query.Where(x =>
            (organizationId == null && x.Organizations == null) ||
            (x.Organizations != null && x.Organizations.Id == organizationId));

        var currentOus = await identityContext.Set<UserOrganizationEF>()
            .Where(x => x.UserId == workerId && x.IsCurrent)
            .Select(x => x.CurrentOu)
            .ToArrayAsync(ct);

        var userOus = new List<Guid>(currentOus);

        if (userOus.Count == 0)
        {
            var user = await identityContext.Set<UserEF>()
                .Where(x => x.UserId == workerId)
                .Select(x => x.OrganizationId)
                .FirstOrDefaultAsync(ct);

            if (user != null)
                userOus.Add(user.Value);
        }

        if (userOus.Count > 0)
        {
            var userLocationStructureIdSet = userLocationStructureIds
                .ToHashSet();

            query = query.Where(x =>
                organizationId != null ||
                x.Organizations == null ||
                userOus.Contains(x.Organizations.Id) ||
                (
                    x.AssetAttributes != null &&
                    x.AssetAttributes.AssetLocation != null &&
                    userLocationStructureIdSet.Contains(x.AssetAttributes.AssetLocation.Id)
                )
            );
        }

        // ParentNodeId prefers the type node. An asset with only AssetTypeEF points at an asset
        // node built from that id, and one with neither has no parent.
        return await query
            .Select(x => new AssetTreeGridNodeDto
            {
                NodeId = AssetNodeId(x.Id),
                ParentNodeId = x.AssetType != null ? TypeNodeId(organizationId, x.AssetType!.Id) : x.AssetTypeEF != null ? AssetNodeId(x.AssetTypeEF!.Id) : null,
                Kind = AssetTreeNodeKind.Asset,
                OrganizationId = x.Organizations != null ? x.Organizations.Id : null,
                AssetId = x.Id,
                AssetTypeId = x.AssetType != null ? x.AssetType.Id : Guid.Empty,
                AssetTypeEFId = x.AssetTypeEF != null ? x.AssetTypeEF.Id : Guid.Empty,
                AssetStateId = x.AssetState != null ? x.AssetState.Id : Guid.Empty,
                Label = x.Caption,
                ShortLabel = x.AssetType != null ? x.AssetType.ShortName : null,
                Symbol = x.AssetType != null ? x.AssetType.Symbol : null,
                HasChildren = false
            })
            .ToListAsync(ct);
    }

    /// <summary>
    /// State-scoped overload: assets in the organization scope with state assetStateId whose type
    /// id, taken from AssetType or else from AssetTypeEF, equals assetTypeId.
    /// </summary>
    private async Task<List<AssetTreeGridNodeDto>> GetFilteredAssetsAsync(Guid? organizationId, Guid assetTypeId, Guid? assetStateId, CancellationToken ct)
    {
        IQueryable<AssetEF> query = Context
            .Set<AssetEF>()
            .AsNoTracking()
            .Include(x => x.AssetState)
            .Include(x => x.AssetType);

        // The type comparison falls back to AssetTypeEF when AssetType is null, so assets typed
        // either way are matched.
        query = query.Where(x => ((organizationId == null && x.Organizations == null) ||
                (x.Organizations != null && x.Organizations.Id == organizationId)) && x.AssetState != null && x.AssetState.Id == assetStateId && (x.AssetType != null ? x.AssetType.Id : x.AssetTypeEF!.Id) == assetTypeId);

        return await query
            .Select(x => new AssetTreeGridNodeDto
            {
                NodeId = AssetNodeId(x.Id),
                ParentNodeId = x.AssetType != null ? TypeNodeId(organizationId, x.AssetType!.Id) : x.AssetTypeEF != null ? AssetNodeId(x.AssetTypeEF!.Id) : null,
                Kind = AssetTreeNodeKind.Asset,
                OrganizationId = organizationId,
                AssetId = x.Id,
                AssetTypeId = x.AssetType != null ? x.AssetType.Id : Guid.Empty,
                AssetStateId = x.AssetState != null ? x.AssetState.Id : Guid.Empty,
                Label = x.Caption,
                ShortLabel = x.AssetType != null ? x.AssetType.ShortName : null,
                Symbol = x.AssetType != null ? x.AssetType.Symbol : null,
                HasChildren = false
            })
            .ToListAsync(ct);
    }
  
    /// <summary>
    /// With an id the node id is the Organization prefix, a colon and the id. Without one it is the
    /// all-assets prefix and a bare colon, which the dispatcher accepts because a colon is present.
    /// </summary>
    private static string OrganizationNodeId(Guid? organizationId) => organizationId != null ? $"{TreeNodeKind.Organization}:{organizationId}" : $"{TreeNodeKind.AllAssets}:";

    /// <summary>
    /// Only the type id follows the Type prefix, so the same type yields the same node id in every
    /// organization.
    /// </summary>
    private static string TypeNodeId(Guid? organizationId, Guid assetTypeId) => $"{TreeNodeKind.Type}:{assetTypeId}";

    /// <summary>
    /// A null assetId yields the Asset prefix and a colon with nothing after it.
    /// </summary>
    private static string AssetNodeId(Guid? assetId) => $"{TreeNodeKind.Asset}:{assetId}";
  
    /// <summary>
    /// Null or blank names become a fixed default label; other names are trimmed, and their first
    /// letter is upper-cased with the rest unchanged. Example: " lane A " becomes "Lane A", and "x"
    /// becomes "X".
    /// </summary>
    private string NormalizeRelationName(string? relationName)
    {
        var value = string.IsNullOrWhiteSpace(relationName)
            ? "Relacja"
            : relationName.Trim();

        // A single-character value is upper-cased whole.
        if (value.Length == 1)
            return value.ToUpperInvariant();

        return char.ToUpperInvariant(value[0]) + value[1..];
    }
    /// <summary>
    /// Left-joins the given state to the action whose Id is the state's GotoAssetActionId and whose
    /// AssetStateId is that state, with a null AssetStateId treated as Guid.Empty. Without a match
    /// one row comes back with Id Guid.Empty. With a match the row is kept only when identityId is
    /// not Guid.Empty, so an empty identityId then gives an empty list, as does an unknown
    /// statusId.
    /// </summary>
    public async Task<List<ActionDictionaryDto>> GetAssetActionsAsync(
    Guid identityId,
    Guid statusId,
    CancellationToken ct)
    {
        var query = from state in Context.AssetStates
                    join action in Context.ActionDictionary
                        on new { AssetStateId = state.Id, AssetActionId = state.GotoAssetActionId } equals new { AssetStateId = action.AssetStateId ?? Guid.Empty, AssetActionId = action.Id } into stateGroup
                    from action in stateGroup.DefaultIfEmpty()
                    where state.Id == statusId &&
                          (action == null || identityId != Guid.Empty)
                    select new ActionDictionaryDto
                    {
                        // Name is taken from the state in every row, not from the action.
                        Id = action != null ? action.Id : Guid.Empty,
                        Name = state != null ? state.Name : "",

                    };

        return await query.ToListAsync(ct);
    }
    /// <summary>
    /// Same join and filter as GetAssetActionsAsync, against the navigable actions dictionary;
    /// without a matching action the flags are false and the URL and view kind are null.
    /// </summary>
    public async Task<List<AssetNavigableActionsDictionaryDto>> GetAssetNavigableActionsAsync(
        Guid identityId,
        Guid statusId,
        CancellationToken ct)
    {
        var query = from state in Context.AssetStates
                    join action in Context.NavigableActionsDictionary
                        on new { AssetStateId = state.Id, AssetActionId = state.GotoNavigableActionId } equals new { AssetStateId = action.AssetStateId ?? Guid.Empty, AssetActionId = action.Id } into stateGroup
                    from action in stateGroup.DefaultIfEmpty()
                    where state.Id == statusId &&
                          (action == null || identityId != Guid.Empty)
                    select new AssetNavigableActionsDictionaryDto
                    {
                        Id = action != null ? action.Id : Guid.Empty,
                        Name = state != null ? state.Name : "",
                        IsResizable = action != null ? action.IsResizable : false,
                        IsFullScreen = action != null ? action.IsFullScreen : false,
                        IsResizableUrl = action != null ? action.IsResizableUrl : null,
                        NavigableViewKindIdToAppJS = action != null ? action.NavigableViewKindIdToAppJS : null
                    };

        return await query.ToListAsync(ct);
    }
    /// <summary>
    /// For each asset with unsuccessful queue entries, sets a due time of the latest QueuedAt plus
    /// 60 × 60^maxAttempt seconds and keeps assets already past due. These are joined with
    /// notification settings of one entity type and with actions whose reason and proceeding-number
    /// flags come from their state. Example: a highest AttemptNumber of 1 waits 3,600 seconds, and
    /// 2 waits 216,000.
    /// </summary>
    public async Task<List<ActionDictionaryDto>> GetAssetActionsAsync(
        Guid identityId,
        int take,
        CancellationToken ct)
    {
        // Step 1: Calculate due date times and attempts
        var grouped = Context.NotificationReceiversQueue
            .Where(q => !q.Success)
            .GroupBy(q => q.AssetId)
            .Select(g => new
            {
                AssetId = g.Key,
                Attempts = g.Max(q => q.AttemptNumber) - 1,
                DueDateTime = g.Max(q => q.QueuedAt)
                               .AddSeconds(60 * Math.Pow(60, g.Max(q => q.AttemptNumber)))
            })
            .Where(x => x.DueDateTime < DateTime.UtcNow);

        // Step 2: Get asset notification settings for entity type 200101
        var assetSettings = Context.Asset_NotificationSettings
            .Where(x => x.EntityType == 200101);

        // Step 3: Join with action dictionary for requirements
        var actionQuery = Context.ActionDictionary
            .Select(a => new 
            {
                a.Id,
                NeedReason = a.AssetStateId != Guid.Empty && a.AssetStateId != null
                    ? Context.AssetStates
                        .Where(s => s.Id == a.AssetStateId)
                        .Select(s => s.AssetState_NeedReason)
                        .FirstOrDefault()
                    : false,
                NeedProceedingNumber = a.AssetStateId != Guid.Empty && a.AssetStateId != null
                    ? Context.AssetStates
                        .Where(s => s.Id == a.AssetStateId)
                        .Select(s => s.AssetState_NeedProceedingNumber)
                        .FirstOrDefault()
                    : false
            });

        // Final Join: Combine all into ActionDictionaryDto
        var query = from s in assetSettings
                    join a in actionQuery on s.ActionDictionaryId equals a.Id
                    join g in grouped on new { s.FieldId } equals new { FieldId = g.AssetId }
                    select new ActionDictionaryDto
                    {
                    };

        return await query.ToListAsync();
    }

    public async Task<List<AssetEF>> GetAssetsInLifecycleDraftAsync(Guid licenseTypeGuidBase, CancellationToken ct)
    {
        return null;
    }

    public async Task<List<AssetEF>> GetAssetsInLifecycleForPriceUpdateAsync(Guid licenseTypeGuidBase, CancellationToken ct)
    {
        return null;
    }

    /// <summary>
    /// Asset leaf nodes in a Stateless state for the worker. Returns an empty list when
    /// assetStateIds is null or holds only Guid.Empty; otherwise it applies the organization filter
    /// and the worker visibility rule used by the other lists.
    /// </summary>
    public async Task<List<AssetTreeGridNodeDto>> GetInactiveAssetsAsync(IReadOnlyCollection<Guid> assetStateIds, Guid? workerId, Guid? organizationId, CancellationToken cancellationToken)
    {
        // The null-conditional call with ?? turns a null collection into an empty list, and empty
        // ids and duplicates are dropped.
        var inactiveStateIdList = assetStateIds?
            .Where(x => x != Guid.Empty)
            .Distinct()
            .ToList() ?? [];

        if (inactiveStateIdList.Count == 0)
            return [];

        var userLocationStructureIds =
         await Context
            .Set<UserLocationEF>()
            .Where(x =>
                workerId != null &&
                x.UserId == workerId &&
                x.StructureType == "Site"
            )
            .Select(x => x.StructureId)
            .ToListAsync(cancellationToken);


        // Selects assets whose state is flagged Stateless; this overload has no asset type filter.
        var query = Context
            .Set<AssetEF>()
            .AsNoTracking()
            .Include(x => x.AssetType)
            .Include(x => x.AssetAttributes)
            .Include(x => x.Organizations)
            .Include(x => x.AssetState)
            .Where(x => x.AssetState != null && x.AssetState.Stateless);



        // A null organizationId keeps every organization.
        query = query.Where(x =>
            organizationId == null ||
            (x.Organizations != null && x.Organizations.Id == organizationId));


        var currentOus = await identityContext.Set<UserOrganizationEF>()
            .Where(x => x.UserId == workerId && x.IsCurrent)
            .Select(x => x.CurrentOu)
            .ToArrayAsync(cancellationToken);

        var userOus = new List<Guid>(currentOus);

        if (userOus.Count == 0)
        {
            var user = await identityContext.Set<UserEF>()
                .Where(x => x.UserId == workerId)
                .Select(x => x.OrganizationId)
                .FirstOrDefaultAsync(cancellationToken);

            if (user != null)
                userOus.Add(user.Value);
        }

        // The same visibility rule as the other lists: a requested organization, no organization,
        // one of the worker's units, or one of the worker's sites.
        if (userOus.Count > 0)
        {
            var userLocationStructureIdSet = userLocationStructureIds
                .ToHashSet();

            query = query.Where(x =>
                 organizationId != null ||
                x.Organizations == null ||
                userOus.Contains(x.Organizations.Id) ||
                    (
                        x.AssetAttributes != null &&
                        x.AssetAttributes.AssetLocation != null &&
                        userLocationStructureIdSet.Contains(x.AssetAttributes.AssetLocation.Id)
                ));
        }

        // AssetTypeId and the labels are read straight from AssetType, and AssetStateId is not set
        // in this projection.
        return await query
            .Select(x => new AssetTreeGridNodeDto
            {
                NodeId = $"asset:{x.Id}",
                ParentNodeId = $"type:{x.AssetType!.Id}",
                Kind = AssetTreeNodeKind.Asset,
                OrganizationId = x.Organizations!.Id,
                AssetId = x.Id,
                AssetTypeId = x.AssetType!.Id,
                Label = x.Caption,
                ShortLabel = x.AssetType!.ShortName,
                Symbol = x.AssetType!.Symbol,
                HasChildren = false
            })
            .ToListAsync(cancellationToken);
    }

    /// <summary>
    /// Lifecycle overload taking state ids: null or all-empty ids return an empty list. Otherwise
    /// it selects assets in the fixed lifecycle state, with the organization filter and the worker
    /// visibility rule.
    /// </summary>
    public async Task<List<AssetTreeGridNodeDto>> GetNewLifecycleAssetsAsync(IReadOnlyCollection<Guid> lifecycleStateIds, Guid? workerId, Guid? organizationId, CancellationToken cancellationToken)
    {
        // Empty ids and duplicates are dropped, and a null collection becomes an empty list.
        var lifecycleStateIdsList = lifecycleStateIds?
            .Where(x => x != Guid.Empty)
            .Distinct()
            .ToList() ?? [];

        if (lifecycleStateIdsList.Count == 0)
            return [];

        var userLocationStructureIds =
             await Context
                .Set<UserLocationEF>()
                .Where(x =>
                    workerId != null &&
                    x.UserId == workerId &&
                    x.StructureType == "Site"
                )
                .Select(x => x.StructureId)
                .ToListAsync(cancellationToken);
        // Calling AsNoTracking after the Include calls has the same effect as calling it before
        // them.
        var query = Context
                .Set<AssetEF>()
                .Include(x => x.AssetType)
                .Include(x => x.AssetAttributes)
                .Include(x => x.Organizations)
                .Include(x => x.AssetState)
                .AsNoTracking()
                .Where(x =>
                    x.AssetLifecycleProgress != null &&
                    x.AssetLifecycleProgress.AssetLifecycleStateId == Guid.Parse("43C5E9A4-AEED-49ED-A628-DED9F7E246FF")
                );
        query = query.Where(x =>
            organizationId == null ||
            (x.Organizations != null && x.Organizations.Id == organizationId));


        var currentOus = await identityContext.Set<UserOrganizationEF>()
            .Where(x => x.UserId == workerId && x.IsCurrent)
            .Select(x => x.CurrentOu)
            .ToArrayAsync(cancellationToken);

        var userOus = new List<Guid>(currentOus);

        // Falls back to the user's own OrganizationId when the worker has no current unit.
        if (userOus.Count == 0)
        {
            var user = await identityContext.Set<UserEF>()
                .Where(x => x.UserId == workerId)
                .Select(x => x.OrganizationId)
                .FirstOrDefaultAsync(cancellationToken);

            if (user != null)
                userOus.Add(user.Value);
        }

        if (userOus.Count > 0)
        {
            var userLocationStructureIdSet = userLocationStructureIds
                .ToHashSet();

            query = query.Where(x =>
                organizationId != null ||
                x.Organizations == null ||
                userOus.Contains(x.Organizations.Id) ||
                (
                    x.AssetAttributes != null &&
                    x.AssetAttributes.AssetLocation != null &&
                    userLocationStructureIdSet.Contains(x.AssetAttributes.AssetLocation.Id)
                )
            );
        }

        // Same node shape as the three-argument lifecycle overload, with the literal "asset:" and
        // "type:" prefixes.
        return await query
            .Select(x => new AssetTreeGridNodeDto
            {
                NodeId = $"asset:{x.Id}",
                ParentNodeId = $"type:{x.AssetType!.Id}",
                Kind = AssetTreeNodeKind.Asset,
                OrganizationId = x.Organizations != null ? x.Organizations.Id : null,
                AssetId = x.Id,
                AssetTypeId = x.AssetType != null ? x.AssetType.Id : Guid.Empty,
                AssetStateId = x.AssetState != null ? x.AssetState.Id : Guid.Empty,
                Label = x.Caption,
                ShortLabel = x.AssetType != null ? x.AssetType.ShortName : null,
                Symbol = x.AssetType != null ? x.AssetType.Symbol : null,
                HasChildren = false
            })
            .ToListAsync(cancellationToken);
    }
}
