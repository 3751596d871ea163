/*
 * Builds the knowledge base filter in one of two shapes chosen at construction: fields on
 * individual posts, or a single category drop-down. The constructors set the data source and fill
 * the operator dictionaries through FilterOperators. GetItems then reads those dictionaries, and
 * the localizer, to label each field. Initialize loads all categories from the API and stores them
 * as drop-down tree models under the KnowledgeBaseCategories key.
 */
using AutoMapper;
using Microsoft.Extensions.Localization;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Models.HelpDesk.KnowledgeBasePost;
using Pelbefen.Web.Console.Models.HelpDesk.KnowledgeBaseCategory;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonDataSource;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonFilter;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonFilter.FilterItems;

namespace Pelbefen.Web.Console.Models.Reports.KnowledgeBase;

public class KnowledgeBaseFilterVM : FilterVM<KnowledgeBasePostVM>
{

    private IStringLocalizer localizer;

    private Dictionary<string, string> dateOperators;
    private Dictionary<string, string> dropDownOperators;
    private Dictionary<string, string> bitOperators;
    private Dictionary<string, string> stringOperators;
    private Dictionary<string, string> numberOperators;
    private Dictionary<string, string> likeOperators;
    private List<FilterItem>           attributeValueItems;
    /// <summary>
    /// False unless the three-argument constructor sets it; it picks which set of fields GetItems
    /// yields.
    /// </summary>
    private bool forKnowledgeBasePosts;

    /// <summary>
    /// Builds the operators with no localizer, and the localizer field stays null.
    /// </summary>
    public KnowledgeBaseFilterVM() : base("FilterKnowledgeBase")
    {
        DataSource = new AjaxDataSource("All", "KnowledgeBasePosts", null, 20);
        GenerateOperators();
    }

    public KnowledgeBaseFilterVM(IStringLocalizer localizer, IStringLocalizer sharedlocalizer) : base("FilterKnowledgeBase")
    {
        this.localizer = localizer;
        DataSource     = new AjaxDataSource("All", "KnowledgeBasePosts", null, 20);
        GenerateOperators(sharedlocalizer);
    }
    /// <summary>
    /// Chains to the two-localizer constructor first, so the data source and operators exist before
    /// the flag is set.
    /// </summary>
    public KnowledgeBaseFilterVM(IStringLocalizer localizer, IStringLocalizer sharedlocalizer, bool forKnowledgeBasePosts) : this(localizer, sharedlocalizer)
    {
        this.forKnowledgeBasePosts = forKnowledgeBasePosts;
    }

    /// <summary>
    /// Lazy iterator: nothing runs until the caller enumerates, and the labels are looked up in the
    /// localizer at that time. Post mode yields seven fields: the title as a string, two dates, and
    /// four numeric counts or averages. Otherwise only the category field is yielded.
    /// </summary>
    public override IEnumerable<FilterItem> GetItems()
    {
        if (forKnowledgeBasePosts)
        {
            yield return new FilterItem($"HorizonFilter.KnowledgeBasePost.{nameof(KnowledgeBasePostVM.Title)}",
                                        localizer["KB Post title"].Value, "string", stringOperators);
            yield return new FilterItem($"HorizonFilter.KnowledgeBasePost.{nameof(KnowledgeBasePostVM.CreatedDate)}",
                                        localizer["KB Post created date"].Value, "date", dateOperators);
            yield return new FilterItem($"HorizonFilter.KnowledgeBasePost.{nameof(KnowledgeBasePostVM.PublishDate)}",
                                        localizer["KB Post publish date"].Value, "date", dateOperators);
            yield return new FilterItem($"HorizonFilter.KnowledgeBasePost.{nameof(KnowledgeBasePostVM.LikeCount)}",
                                        localizer["KB Post like count"].Value, "number", numberOperators);
            yield return new FilterItem($"HorizonFilter.KnowledgeBasePost.{nameof(KnowledgeBasePostVM.DislikeCount)}",
                                        localizer["KB Post dislike count"].Value, "number", numberOperators);
            yield return new FilterItem($"HorizonFilter.KnowledgeBasePost.{nameof(KnowledgeBasePostVM.RatingCount)}",
                                        localizer["KB Post rating count"].Value, "number", numberOperators);
            yield return new FilterItem($"HorizonFilter.KnowledgeBasePost.{nameof(KnowledgeBasePostVM.RatingAverage)}",
                                        localizer["KB Post rating average"].Value, "number", numberOperators);
        }
        else
        {
            // Category is a number field with drop-down operators, rendered through the Editor
            // template.
            yield return new FilterItem($"HorizonFilter.{nameof(KnowledgeBasePostVM.KnowledgeBaseCategoryId)}",
                                        localizer["Knowledge base category"].Value, "number", dropDownOperators).Template("Editor");
        }
    }


    /// <summary>
    /// Each dictionary is rebuilt from FilterOperators with the given localizer, which may be null.
    /// The single "eq" like operator falls back to the literal label "Like" when it is null.
    /// </summary>
    private void GenerateOperators(IStringLocalizer localizer = null)
    {
        this.dateOperators     = FilterOperators.GetDateOperators(localizer);
        this.dropDownOperators = FilterOperators.GetDropDownOperators(localizer);
        this.bitOperators      = FilterOperators.GetBitOperators(localizer);
        this.stringOperators   = FilterOperators.GetStringOperators(localizer);
        this.numberOperators   = FilterOperators.GetNumberOperators(localizer);
        this.likeOperators     = new Dictionary<string, string> { { "eq", localizer?["Like"].Value ?? "Like" } };
    }
    /// <summary>
    /// Fetches all categories and maps the DTOs to KnowledgeBaseCategoryVM. It then casts them to
    /// IDropDownTreeItemModel for the converter and adds the converted tree under
    /// "KnowledgeBaseCategories".
    /// </summary>
    public override async Task Initialize(ApiContext apiContext, IMapper mapper)
    {
        var c = new DropDownTreeItemModelConverter();
        var knowledgeBaseCategoryDtos = await apiContext.KnowledgeBaseCategoryClient.GetAllAsync();
        var knowledgeBaseCategories   = mapper.Map<List<KnowledgeBaseCategoryVM>>(knowledgeBaseCategoryDtos);
        var dropDownTreeItemModels    = c.Convert(knowledgeBaseCategories.Cast<IDropDownTreeItemModel>().ToList());
        DropDoownTreeModels.Add("KnowledgeBaseCategories", dropDownTreeItemModels);
    }
}
