/// <summary>
/// The game's constants. GameController.Start creates one; no member of it is read yet.
/// </summary>
public class GameConstants {
}
