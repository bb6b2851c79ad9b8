/// <summary>
/// Holds the gameplay popup, which other code reaches through Instance.
/// </summary>
public class MainCanvas : Singleton<MainCanvas>
{
    public PopupGameplay popupGameplay;
}
