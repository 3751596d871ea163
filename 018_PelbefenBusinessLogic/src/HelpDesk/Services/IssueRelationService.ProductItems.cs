/*
 * Synchronises an issue's product relations with a requested list of product ids and reports each
 * change as an attribute change. It reads the issue's current relations, splits the difference
 * into ids to add and relations to remove, loads the affected products with their names in one
 * query, then adds and removes relations through the repository, recording an English product name
 * for each.
 */
using Microsoft.Extensions.Logging;
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Shared;
using Pelbefen.Utilities.DataQueries;


namespace Pelbefen.BusinessLogic.HelpDesk.Services;
using IssueRelation = Pelbefen.Domain.Entities.HelpDesk.IssueRelation;

public partial class IssueRelationService
{
  /// <summary>
  /// Example: existing products A and B, requested B and C: the relation to A is removed, one to C
  /// is added, and the result lists the C addition before the A removal; B is untouched.
  /// </summary>
  public async Task<List<AttributeChange>> updateProductItemsAsync(Guid issueId, List<Guid> productIds)
  {
    var result = new List<AttributeChange>();

    var existingProductsResult = await context.IssueRelationRepository.GetIssueProducts(issueId);
    var existingProducts = existingProductsResult.Data;

    // Get relations that need to be removed
    var productsToRemove = existingProducts.Where(er => !productIds.Contains(er.ProductId.Value)).ToList();

    // Find which IDs to add (exist in productIds but not in existing products)
    var productsToAddIds = productIds.Where(er => !existingProducts.Select(er => er.ProductId.Value).Contains(er)).ToList();

    // Combine all product IDs
    var productIdsFinal = existingProducts.Select(d => d.ProductId!.Value).Concat(productsToAddIds).Concat(productsToRemove.Select(d => d.ProductId!.Value)).ToList();

    // Retrieve product references
    var productsResult = await this.context.ProductRepository.GetAsync(productIdsFinal, new DataQuery().AddWith(nameof(Domain.Entities.Products.Product.Name)));
    // Products are looked up with First below, so a product id missing from this result throws
    // rather than being skipped.
    var products = productsResult.Data;


    foreach (var productId in productsToAddIds)
    {
      var issueProduct = new IssueRelation
      {
        Id = Guid.NewGuid(),
        IssueId = issueId,
        ProductId = productId,
        DralaDexId = this.context.DralaDexId,
        CreatedDate = DateTime.UtcNow
      };

      // Add new
      await context.IssueRelationRepository.AddAsync(issueProduct);

      var matchingProducts = products.First(d => d.Id == productId);

      result.Add(this.AddAttribute(productId, matchingProducts.Name.GetText(LanguageCode.EN_US), SystemAttributeCode.IssueProducts));
    }

    foreach (var doc in productsToRemove)
    {
      await context.IssueRelationRepository.RemoveAsync(doc.Id);

      var matchingProducts = products.First(d => d.Id == doc.ProductId);
      result.Add(this.RemoveAttribute(doc.Id, matchingProducts.Name.GetText(LanguageCode.EN_US), SystemAttributeCode.IssueProducts));
    }

    return result;
  }
}
