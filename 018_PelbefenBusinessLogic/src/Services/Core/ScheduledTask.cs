namespace Pelbefen.BusinessLogic.Services.Core;

/// <summary>
/// Parameters keep the order they were passed; DralaDexId is the only member settable after
/// construction.
/// </summary>
public class ScheduledTask
{
	public DateTime ScheduledTime { get; private set; }
	public string Name { get; private set; }
	public List<string> Parameters { get; private set; }
	public Guid DralaDexId { get; set; }

	public ScheduledTask(string name, DateTime scheduledTime, params string[] parameters)
	{
		ScheduledTime = scheduledTime;
		Name = name;
		Parameters = parameters.ToList();
	}
}
