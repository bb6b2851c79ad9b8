/*
 * Shows claim counts and booster timers. UpdateClaimEvent writes both counts to their texts and
 * copies the event count into the daily-reward data in memory only; nothing is saved until
 * SaveDailyRewardData is called. UpdateSlider shows a booster bar and sets its value to the
 * seconds left, so 1.5 s gives 1.5.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class PopupGameplay : MonoBehaviour
{
    public int m_EventClaim;
    public int m_CoinClaim;
    [SerializeField] private TextMeshProUGUI txtEventClaim;
    [SerializeField] private TextMeshProUGUI txtCoinClaim;
    [SerializeField] private GameObject objIndicator;

    // Progress bars by booster: 0 upsize, 1 indicator, 2 magnet, 3 freeze.
    public List<Slider> ListProgressBooster;
    public List<Image> listImgIce;

    public void UpdateClaimEvent()
    {
        txtEventClaim.text = m_EventClaim.ToString();
        txtCoinClaim.text = m_CoinClaim.ToString();
        DataSaveManager.dailyRewardData.m_EventClaim = m_EventClaim;
    }

    public void UpdateSlider(int index, TimeSpan left)
    {
        ListProgressBooster[index].gameObject.SetActive(true);
        ListProgressBooster[index].value = (float)left.TotalSeconds;
    }

    public void OffIndicator()
    {
        objIndicator.SetActive(false);
    }
}
