/*
 * Read model of a comment type that holds, for both name and description, the translated text, the
 * TranslationDto and its nullable ID.
 */
using System;
using Pelbefen.Web.DTO.Common;
using Pelbefen.Web.DTO.Settings.Translation;

namespace Pelbefen.Web.DTO.HelpDesk.IssueCommentType;

public class IssueCommentTypeDto : BaseDto
{
	public Guid Id { get; set; }

	public string NameTranslated { get; set; }
	public TranslationDto Name { get; set; }
	public Guid? NameId { get; set; }

	public string DescriptionTranslated { get; set; }
	public TranslationDto Description { get; set; }
	public Guid? DescriptionId { get; set; }
}
