/// <summary>
/// The two play modes kept in GlobalData.gameMode: levels or endless.
/// </summary>
public enum GameModel
{
    LEVEL,
    ENDLESS,
}
