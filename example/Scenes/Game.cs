/// <summary>
/// Registers every scene and resource of the game with the engine stand-in.
/// </summary>
public static class Game {
	public static void Register() {
		MainScene.Register();
		TransitionScenes.Register();
		Heads.Register();
		MiniGame1Scene.Register();
		MiniGame2Scene.Register();
		MiniGame3Scene.Register();
		AnimationTestScene.Register();
		MiniGame5Scene.Register();
		MiniGame6Scene.Register();
		MiniGame7Scene.Register();
		MiniGame8Scene.Register();
		MiniGame9Scene.Register();
		MiniGame10Scene.Register();
		MiniGame11Scene.Register();
		MiniGame4Scene.Register();
	}
}
