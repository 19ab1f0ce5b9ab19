// The scene registry: Unity's scenes are not written; each scene is built in code with the objects its scripts look up.
using UnityEngine.SceneManagement;

public static partial class Scenes
{
	public static void Register()
	{
		SceneManager.Register("boot", Boot);
		SceneManager.Register("ChooseHero", ChooseHero);
		SceneManager.Register("Upgrade", Upgrade);
		SceneManager.Register("ChooseChallenge", ChooseChallenge);
		SceneManager.Register("ChooseMission", ChooseMission);
		SceneManager.Register("gameplay", Gameplay);
		SceneManager.Register("survival", Survival);
		SceneManager.Register("tutorial", Tutorial);
	}
}
