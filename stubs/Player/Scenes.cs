// The scenes and prefabs the console player can load, built in code (see Build and GameFrame).
public static partial class Scenes
{
	public static void Register()
	{
		MainScene();
		MenuScenes();
		AnswerGames();
		DragGames();
		AloneGames();
		ListedGames();
	}
}
