/*
 * Keeps the coin display of a player info bar in step with SaveData while the object is enabled.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class PlayerInfoItem : MonoBehaviour
{
    public float Duration_AddExp = 2f;
    public Transform Root_CoinAnime;
    public PlayerInfoCurrency Cur_Coin;

    private UiPanelId m_State;
    private Action OnAddClick;
    private Action OnCloseClick;

    public void Setup(UiPanelId state, Action onCloseClick, Action onAddClick, bool isFlag = false)
    {
        m_State = state;
        OnAddClick = onAddClick;
        OnCloseClick = onCloseClick;
    }
    public void RefreshCoinText()
    {
        Cur_Coin.SetCountText(SaveData.GetCoin());
    }

    private void OnEnable()
    {
        // Sets the current coin text first, since AnimateCountTo counts from the label. The
        // handler is removed in OnDisable, so a disabled bar gets no updates.
        RefreshCoinText();
        SaveData.OnCoinChanged += Cur_Coin.AnimateCountTo;
    }

    private void OnDisable()
    {
        SaveData.OnCoinChanged -= Cur_Coin.AnimateCountTo;
    }

    public void ButtonEvent_CoinAdd()
    {
    }
}
