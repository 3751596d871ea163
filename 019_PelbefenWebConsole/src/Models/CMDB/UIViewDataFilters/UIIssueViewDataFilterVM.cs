/*
 * Filter view model for issues that exposes every field of the wrapped IssueDataFilter as a
 * bindable property. Each getter and setter reads or writes the model, so binding a form fills the
 * model directly. GetFilterString and GetModel then return it without any copying. FromFilter
 * swaps in a model parsed from a stored string, and the properties read from it from then on.
 */
using System.ComponentModel.DataAnnotations;
using Pelbefen.Shared.DataFilters;

namespace Pelbefen.Web.Console.Models.CMDB.UIViewDataFilters
{
    public class UIIssueViewDataFilterVM : UIViewDataFilterVM
    {
		/// <summary>
		/// The default model is replaced as a whole by FromFilter, so anything set on it before
		/// that is discarded.
		/// </summary>
		public IssueDataFilter model = new IssueDataFilter();

		public UIIssueViewDataFilterVM() : base(nameof(IssueDataFilter)) { }

		/// <summary>
		/// The free-form filter text is stored on the model, not on the base auto-property.
		/// </summary>
		public override string Filters {
			get { return model.Filters; }
			set { model.Filters = value; }
		}

		/// <summary>
		/// The six id lists marked Required make validation fail when they are missing; the lists
		/// below them are optional.
		/// </summary>
		[Required]
        [Display(Name = "ImpactIds")]
        public List<Guid> ImpactIds {
			get { return model.ImpactIds; }
			set { model.ImpactIds = value; }
		}

		[Required]
        [Display(Name = "PriorityIds")]
        public List<Guid> PriorityIds
		{
			get { return model.PriorityIds; }
			set { model.PriorityIds = value; }
		}

		[Required]
        [Display(Name = "StatusIds")]
        public List<Guid> StatusIds
		{
			get { return model.StatusIds; }
			set { model.StatusIds = value; }
		}

		[Required]
        [Display(Name = "UrgencyIds")]
        public List<Guid> UrgencyIds
		{
			get { return model.UrgencyIds; }
			set { model.UrgencyIds = value; }
		}

		[Required]
        [Display(Name = "CostCenterIds")]
        public List<Guid> CostCenterIds
		{
			get { return model.CostCenterIds; }
			set { model.CostCenterIds = value; }
		}

		[Required]
        [Display(Name = "UserGroupIds")]
        public List<Guid> UserGroupIds
		{
			get { return model.UserGroupIds; }
			set { model.UserGroupIds = value; }
		}

        /// <summary>
        /// Assignees, author and reporter carry no Required attribute, so they may be null or
        /// empty.
        /// </summary>
        [Display(Name = "Assigness")]
        public List<Guid> Assigness
		{
			get { return model.Assigness; }
			set { model.Assigness = value; }
		}

        /// <summary>
        /// Nullable ids let "no author" and "no issue type" be told apart from a specific value.
        /// </summary>
        [Display(Name = "AuthorId")]
        public Guid? AuthorId
        {
            get { return model.AuthorId; }
            set { model.AuthorId = value; }
        }

		[Display(Name = "ReporterId")]
		public Guid? ReporterId
        {
            get { return model.ReporterId; }
            set { model.ReporterId = value; }
        }

		[Display(Name = "CategoryIds")]
		public List<Guid> CategoryIds
		{
			get { return model.CategoryIds; }
			set { model.CategoryIds = value; }
		}

		[Display(Name = "IssueTypeId")]
		public Guid? IssueTypeId
        {
            get { return model.IssueTypeId; }
            set { model.IssueTypeId = value; }
        }

		/// <summary>
		/// Response and resolution times each pass an IssueSlaFilter object through to the model
		/// unchanged.
		/// </summary>
		[Display(Name = "ResponseTime")]
		public IssueSlaFilter ResponseTime 
		{
			get { return model.ResponseTime; }
			set { model.ResponseTime = value; }
		}

		[Display(Name = "ResolutionTime")]
		public  IssueSlaFilter ResolutionTime 
		{
			get { return model.ResolutionTime; }
			set { model.ResolutionTime = value; }
		}

		/// <summary>
		/// The view property names differ from the model's CreatedDateFrom and CreatedDateTo; form
		/// fields bind to the names used here.
		/// </summary>
		[Display(Name = "CretedDateFrom")]
		public DateTime? CretedDateFrom {
			get { return model.CreatedDateFrom; }
			set { model.CreatedDateFrom = value; }
		}

		[Display(Name = "CretedDateTo")]
		public DateTime? CretedDateTo {
			get { return model.CreatedDateTo; }
			set { model.CreatedDateTo = value; }
		}

		/// <summary>
		/// Service company, mailbox and channel lists are optional and go to the model as given.
		/// </summary>
		[Display(Name = "ServiceCompanyIds")]
		public List<Guid> ServiceCompanyIds {
			get { return model.ServiceCompanyIds; }
			set { model.ServiceCompanyIds = value; }
		}

        [Display(Name = "MailBoxConfigurationIds")]
        public List<Guid> MailBoxConfigurationIds {
			get { return model.MailBoxConfigurationIds; }
			set { model.MailBoxConfigurationIds = value; }
		}

		[Display(Name = "CommunicationChannelIds")]
		public List<Guid> CommunicationChannelIds {
			get { return model.CommunicationChannelIds; }
			set { model.CommunicationChannelIds = value; }
		}

		/// <summary>
		/// These booleans default to false on a new model, so an unchecked box leaves that option
		/// off.
		/// </summary>
		[Display(Name = "NotAssignee")]
		public bool NotAssignee {
			get { return model.NotAssignee; }
			set { model.NotAssignee = value; }
		}

		[Display(Name = "MyAssigneeGroupIssues")]
		public bool MyAssigneeGroupIssues {
			get { return model.MyAssigneeGroupIssues; }
			set { model.MyAssigneeGroupIssues = value; }
		}

		/// <summary>
		/// Each "assign to me" flag is stored separately on the model, so several roles can be
		/// selected at once.
		/// </summary>
		[Display(Name = "Assign to me as author")]
		public bool AssignToMeAsAuthor {
			get { return model.AssignToMeAsAuthor; }
			set { model.AssignToMeAsAuthor = value; }
		}

		[Display(Name = "Assign to me as reporter")]
		public bool AssignToMeAsReporter {
			get { return model.AssignToMeAsReporter; }
			set { model.AssignToMeAsReporter = value; }
		}

		[Display(Name = "Assign to me as assignee person")]
		public bool AssignToMeAsAssigneePerson {
			get { return model.AssignToMeAsAssigneePerson; }
			set { model.AssignToMeAsAssigneePerson = value; }
		}

		[Display(Name = "Assign to me as observer")]
		public bool AssignToMeAsObserver
		{
			get { return model.AssignToMeAsObserver; }
			set { model.AssignToMeAsObserver = value; }
		}

		/// <summary>
		/// Archived-only is one more model flag, false unless set.
		/// </summary>
		[Display(Name = "Show only archived")]
		public bool IsArchived
		{
			get { return model.IsArchived; }
			set { model.IsArchived = value; }
		}


		/// <summary>
		/// The initializer runs after the constructor, replacing the default model with the parsed
		/// one.
		/// </summary>
		public static UIIssueViewDataFilterVM FromFilter(string value)
		{
			return new UIIssueViewDataFilterVM()
			{
				model = IssueDataFilter.FromFilter(value),
			};
		}

		/// <summary>
		/// The string comes from the model, so it holds whatever the properties above last wrote.
		/// </summary>
		public override string GetFilterString() => model.GetFormattedString();

		public override DataFilter GetModel() => model;
    }
}
