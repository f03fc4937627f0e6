// Scene builders filled in by later work; each stays empty until its scene is built.
public static partial class Scenes {
	static void Menu() { }
}
