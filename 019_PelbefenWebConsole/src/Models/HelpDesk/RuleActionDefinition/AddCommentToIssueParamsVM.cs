/*
 * Holds the parameters of a rule action that adds a comment to an issue, and moves them to and
 * from JSON. FromJson deserializes a stored string into this type, and ToJson HTML-decodes
 * Contents before the base serializer runs. Translate fills two helper lists for the editing form.
 * Those lists are marked JsonIgnore, so they exist only on the instance Translate was called on
 * and are absent from anything FromJson returns.
 */
using System;
using System.ComponentModel.DataAnnotations;
using Newtonsoft.Json;
using Microsoft.Extensions.Localization;
using Pelbefen.Web.Console.Models.Core.NotificationTemplate;
using Pelbefen.Shared.Common;
using Pelbefen.Web.Console.Models.Core.RuleActionDefinition.ActionParams;
using Pelbefen.Web.ApiClient;

namespace Pelbefen.Web.Console.Models.HelpDesk.RuleActionDefinition
{
    public class AddCommentToIssueParamsVM : BaseRuleActionParamsVM
    {
        public override int ActionType => 10;
        [Display(Name = "Contents"), Required(ErrorMessage = "Contents are required!")]
        public string Contents { get; set; }
        /// <summary>
        /// Length of plain text should be checked
        /// </summary>
        [MaxLength(8000, ErrorMessage = "Contents shouldn't have more than 8000 characters!")]
        public string ContentPlainText
        {
            // MaxLength is checked against the text derived from Contents, not against Contents
            // itself, so markup does not count toward the 8000 limit; a comment with 7990 visible
            // characters wrapped in long tags still passes.
            get => Pelbefen.Utilities.Others.HtmlHelper.ConvertToPlainText(this.Contents);
        }
        [Display(Name = "Author")]
        public string Author { get; set; }
        [Display(Name = "Person")]
        public Guid? PersonId { get; set; }
        [Display(Name = "Knowledgebase article")]
        public Guid? KnowledgeBasePostId { get; set; }
        [Display(Name = "Internal entry")]
        public bool IsInternalEntry { get; set; }
        [Display(Name = "Attachments")]
        public int? IncludeAttachments { get; set; }
        [JsonIgnore]public CommentAuthorsVM CommentAuthorsList { get; set; }
        [JsonIgnore] public PlaceholderFieldsVM PlaceHolderFields { get; set; }
        public override BaseRuleActionParamsVM FromJson(string value)
        {
            return JsonConvert.DeserializeObject<AddCommentToIssueParamsVM>(value);
        }
        public override string ToJson()
        {
            // The decoded value is written back into Contents, so serializing changes the instance
            // itself, not only the returned string.
            Contents = System.Web.HttpUtility.HtmlDecode(Contents);
            return base.ToJson();
        }
        public override void Translate(IStringLocalizer localizer, ApiContext apiContext)
        {
            // Both helper objects are rebuilt on every call, replacing whatever they held, and
            // neither reaches the stored JSON.
            CommentAuthorsList = new CommentAuthorsVM(localizer);
            PlaceHolderFields = new PlaceholderFieldsVM();
            PlaceHolderFields.InitializeAsync(localizer, apiContext, MHModule.HelpDesk);
        }
    }
}
