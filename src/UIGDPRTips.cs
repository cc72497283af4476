/*
 * Closes the tip, closes all windows and reopens the consent dialog at its switches page. Outside
 * the scene named "HouseScene" it first ends the game-over state, and the dialog's callback shows
 * preloading; inside that scene the callback opens the main menu.
 */
using UnityEngine.SceneManagement;

public class UIGDPRTips : UIWindowBase
{
    private void Start()
    {
    }

    public void ButtonEvent_Click()
    {
        Close();
        if (SceneManager.GetActiveScene().name != "HouseScene")
        {
            RenveVanHelper.GameOverShow(RenveVanHelper.FailReason.Fail);
            RenveVanHelper.GameOverClose();
            UIManager.GetInstance().CloseAllWindows();
            UIManager.GetInstance().ShowGdprPage(2, delegate { UIManager.GetInstance().ShowPreloading(null); });
        }
        else
        {
            UIManager.GetInstance().CloseAllWindows();
            UIManager.GetInstance().ShowGdprPage(2, delegate { UIManager.GetInstance().OpenWindow<UIMainMenu>(UiWindowId.MainMenu, null); });
        }
    }

    public override void Close()
    {
        base.Close();
    }
}
