/*
 * Carries the screenshot file's Guid and its file name as two public fields.
 */
namespace Pelbefen.Web.DTO.AgentsInventory.Mobile;

public class MobileDeviceTakeScreenshotTaskResultDto
{
    public Guid ScreenshotFileId;
    public string ScreenshotFileName;
}
