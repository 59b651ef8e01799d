/// <summary>
/// When the closing animation ends, moves to the next stage if a GameController exists.
/// </summary>
public class PopupWin : Popup
{
    public override void EndPopup()
    {
        if (GameController.main)
        {
            GameController.main.NextStage();
        }
    }
}
