namespace Pelbefen.Shared.Helpdesk.FormAttributeValue
{
	/// <summary>
	/// How a work-time attribute value (IssueWorkTimeValueParams.Mode) gives the time: FreeText is a
	/// length written as text in WorkTimeStr (019 IssueWorklogMode.WorkLenght = 0).
	/// </summary>
	public enum IssueWorkTimeValueMode
	{
		FreeText = 0
	}
}
