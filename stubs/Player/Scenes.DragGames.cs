// placeholder
public static partial class Scenes
{
	static void DragGames() { }
}
