using Melviza.DesignPatterns;

/// <summary>
/// Short name for the game's singleton behaviour: the one instance in the scene, or a new one.
/// </summary>
public abstract class MonoSingleton<T> : SingletonMonoBehaviour<T> where T : SingletonMonoBehaviour<T>
{
	public static T Instance
	{
		get
		{
			return MInstance as T;
		}
	}
}
