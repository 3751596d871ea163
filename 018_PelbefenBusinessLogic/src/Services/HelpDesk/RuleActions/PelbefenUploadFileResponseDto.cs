/*
 * Holds the single Guid Id read from a file upload response.
 */
namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions;

public class PelbefenUploadFileResponseDto
{
	public Guid Id { get; set; }
}
