/*
 * A coin-purchase button that floats over a room item in the 3D scene, follows it every frame and
 * buys the item when clicked. After paying, it records ownership and passes itself back to UIRoom
 * through OnButtonUnlocked.
 */
using UnityEngine;
using UnityEngine.UI;

public class PartRoomButtonUnlock : MonoBehaviour
{
    public Button m_Button;
    public Text Label_Money;
    public Image Im_Button;
    public Sprite[] Sp_Button;

    public RoomItemUnit m_Unit;

    Vector2 screenPoint;
    Vector2 localPoint;

    public void Bind(RoomItemUnit unit)
    {
        m_Unit = unit;
        Label_Money.text = m_Unit.m_Config.Price.ToString();
        RefreshSprite();
    }

    public void RefreshSprite()
    {
        //交易能力
        Im_Button.sprite = Sp_Button[(SaveData.GetCoin() >= m_Unit.m_Config.Price) ? 0 : 1];
    }

    /// <summary>
    /// Projects the unit's anchor to screen space with the main camera. It then maps that point
    /// into RootButtonUnlock's local space through the UI camera, so the button stays over the item
    /// while the scene camera moves.
    /// </summary>
    void Update()
    {
        if(m_Unit.ShowButtonRoot == null)
        {
            return;
        }
        //获得屏幕坐标
        screenPoint = RectTransformUtility.WorldToScreenPoint(Camera.main,
            m_Unit.ShowButtonRoot.position);
        // 计算位移向量并赋值给UI
        localPoint = Vector2.zero;
        RectTransformUtility.ScreenPointToLocalPointInRectangle(UIRoom.GetInstance().RootButtonUnlock,
            screenPoint, UIManager.GetInstance().m_Camera, out localPoint);
        transform.localPosition = localPoint;
    }

    /// <summary>
    /// 点击购买
    /// </summary>
    public void ButtonEvent_Click()
    {
        EventTracker.Play("Common:button");
        Haptics.Vibrate(1);

        //交易
        if(SaveData.GetCoin() < m_Unit.m_Config.Price)
        {
            UIManager.GetInstance().ShowFloatingTips(LocalizationSetting.GetInstance().GetText("1034"));
            return;
        }
        SaveData.AddCoin(-m_Unit.m_Config.Price, null, true);
        RoomDataManager.GetInstance().AddOwnedItem(m_Unit.m_Config.Key);
        UIRoom.GetInstance().OnButtonUnlocked(0, this);
    }
}
