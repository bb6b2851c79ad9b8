/*
 * A networked edible item. Init sets its scale, rotation, experience and index, and
 * ClaimAndDestroy applies the effect picked by the type string, then deactivates the object. Types
 * cover plain eating, a bomb that stuns the hole, saved event and coin counters, and added time.
 * Any other type is only deactivated.
 */
using DG.Tweening;
using Mirror;
using UnityEngine;

public class ItemController : NetworkBehaviour
{
    public string m_id;
    public int m_index;
    public int m_expBonus;
    public int m_coinBonus;

    public bool isMission = false;
    
    /// <summary>
    /// Both references are cached in Start. The null checks in OnEnable cover the first enable,
    /// which runs before Start.
    /// </summary>
    public Collider coll; 
    public Rigidbody rgItem;
    public string type;
    protected virtual void Start()
    {
        coll = GetComponent<Collider>();
        rgItem = GetComponent<Rigidbody>();
    }
    protected virtual void OnEnable()
    {
        // Plain eating disables the collider, so a reactivated item becomes collidable again here.
        if (coll != null) coll.enabled = true;
        if (rgItem != null) rgItem.freezeRotation = true;
    }

    public virtual void UnFreezeRot()
    {
        if (rgItem != null) rgItem.freezeRotation = false;
    }

    /// <summary>
    /// index defaults to -1 when the caller passes none.
    /// </summary>
    public virtual void Init(Vector3 scl, int exp, Vector3 eulers, int index = -1)
    {
        transform.localScale = scl;
        transform.rotation = Quaternion.Euler(eulers);
        m_expBonus = exp;
        m_index = index;
    }

    public virtual void ClaimAndDestroy()
    {
        if(type == "")
        {
            // Only plain items disable their collider before deactivation.
            coll.enabled = false;
            Singleton<SoundManager>.Instance.PlaySoundOneShotButton(SoundType.Eating_1);
            Singleton<VibrationManager>.Instance.LightVibration();
        }
        else if(type == "Bomb")
        {
            Singleton<SoundManager>.Instance.PlaySoundOneShotButton(SoundType.Bomb);
            Singleton<GameController>.Instance.holeController.StunByBomb();
            Singleton<VibrationManager>.Instance.HeavyVibration();
        }
        else if(type == "Event")
        {
            Singleton<MainCanvas>.Instance.popupGameplay.m_EventClaim++;
            Singleton<MainCanvas>.Instance.popupGameplay.UpdateClaimEvent();
            DataSaveManager.SaveDailyRewardData();
            Singleton<SoundManager>.Instance.PlaySoundOneShotButton(SoundType.Eating_1);
            Singleton<VibrationManager>.Instance.LightVibration();
        }
        else if(type == "Coin")
        {
            Singleton<MainCanvas>.Instance.popupGameplay.m_CoinClaim += m_coinBonus;
            Singleton<MainCanvas>.Instance.popupGameplay.UpdateClaimEvent();
            // Saved coins receive three times the bonus, while the popup counter gets it once. A
            // bonus of 5 shows +5 and saves +15.
            DataSaveManager.playerSaveData.m_coin += m_coinBonus*3;
            DataSaveManager.SavePlayerData();
            Singleton<SoundManager>.Instance.PlaySoundOneShotButton(SoundType.Eating_1);
            Singleton<VibrationManager>.Instance.LightVibration();
        }
        else if(type == "AddTime")
        {
            Singleton<GameController>.Instance.OnResume();
            Singleton<GameController>.Instance.holeController.AddTime();
            Singleton<VibrationManager>.Instance.LightVibration();
        }

        // Every type ends here. The object is deactivated rather than destroyed, and OnEnable
        // restores its state when it returns.
        gameObject.SetActive(false);
    }
}
