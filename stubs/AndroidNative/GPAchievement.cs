// Stand-in for the Android Native plug-in's GPAchievement: one Google Play achievement.
public class GPAchievement
{
	/// <summary>
	/// Holds one achievement's fields, set once by the constructor.
	/// </summary>
	public GPAchievement(string id, string name, string description, GPAchievementType type, GPAchievementState state, int currentSteps, int totalSteps)
	{
		Id = id;
		Name = name;
		Description = description;
		Type = type;
		State = state;
		CurrentSteps = currentSteps;
		TotalSteps = totalSteps;
	}

	public string Id { get; private set; }

	public string Name { get; private set; }

	public string Description { get; private set; }

	public GPAchievementType Type { get; private set; }

	public GPAchievementState State { get; private set; }

	public int CurrentSteps { get; private set; }

	public int TotalSteps { get; private set; }
}
