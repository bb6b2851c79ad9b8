/*
 * Drives the player's hole. Each physics step turns joystick input into smoothed movement and then
 * ticks the active boosters. ClaimExp adds score, and CheckSize tweens the level slider toward
 * m_currentExp. When that reaches the current size's ExpToUpSize in GameData's hole table, UpSize
 * advances the size index, zeroes experience and reloads scale, speed and camera size from the new
 * row. Boosters store a DateTime.Now start time, and CheckBooster compares it with a fixed
 * duration each step, reverting the effect on expiry. A bomb stun blocks movement until a
 * five-second fill tween completes.
 */
using System;
using DG.Tweening;
using Lofelt.NiceVibrations;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class HoleController : MonoBehaviour
{

    [Header("Move")] private FloatingJoystick floatingJoystick;

    /// <summary>
    /// Smoothed movement direction, chased toward the joystick vector by SmoothDamp.
    /// directionVelocity is SmoothDamp's running velocity and must persist between steps.
    /// </summary>
    private Vector3 currentDirection = Vector3.zero;
    /// <summary>
    /// Roughly the seconds SmoothDamp takes to reach the joystick direction. Larger values make
    /// turning and stopping feel heavier.
    /// </summary>
    public float directionSmoothTime = 0.8f;
    private Vector3 directionVelocity = Vector3.zero;
    private Rigidbody rgHole;

    [Header("Level Upgrade")] [SerializeField]
    private Slider sliderLevel;

    /// <summary>
    /// Row index into GameData's cSVHoleDatas. OnEnable resets it to 0, and only UpSize increments
    /// it.
    /// </summary>
    private int m_currentSize;
    /// <summary>
    /// Experience toward the next size, zeroed on each size-up. This class never increases it, so
    /// it is raised from outside.
    /// </summary>
    public int m_currentExp;
    Tween tweenSlider;
    Tween tweenStun;
    [SerializeField] private ParticleSystem VFX_Flash;
    [SerializeField] private ParticleSystem VFX_AddTime;
    [SerializeField] private ParticleSystem VFX_LevelUp;
    [SerializeField] private ParticleSystem VFX_BoosterMagnet;
    [SerializeField] private ParticleSystem VFX_BoosterFreeze;
    [SerializeField] private ParticleSystem VFX_StunByBomb;
    [SerializeField] private TextMeshPro txtSize;
    [SerializeField] private Image imgSliderStun;
    /// <summary>
    /// Scale applied to x and z only. It is the table scale for the current size, plus 0.5 while
    /// the size booster is active.
    /// </summary>
    public float m_scale;

    #region Booster

    [SerializeField] private LayerMask layerItem;

    public bool isMagnet;
    [SerializeField] private Transform tf_Hole;
    /// <summary>
    /// Booster start times are wall-clock DateTime values, so durations ignore Time.timeScale. Only
    /// ReturnTimeBooster shifts them.
    /// </summary>
    private DateTime dateTimeStart_Magnet;


    public bool isUpSize;
    private DateTime dateTimeStart_UpSize;


    public bool isIndicator;
    private DateTime dateTimeStart_Indicator;


    public bool isFreeze;
    private DateTime dateTimeStart_Freeze;


    public bool isFlash;
    private DateTime dateTimeStart_Flash;

    #endregion

    /// <summary>
    /// Distance per physics step at full input, not per second, because FixedUpdate multiplies by
    /// no delta time. Only UpSize and the flash branch of CheckBooster assign it.
    /// </summary>
    private float m_speed;

    /// <summary>
    /// Set by StunByBomb and cleared when the stun tween completes. While it is true, FixedUpdate
    /// skips movement but still runs CheckBooster.
    /// </summary>
    bool isStun;


    private void Start()
    {
        // Finds the joystick in the scene, then loads the chosen skin prefab from Resources by
        // matching the saved skin ID against GameData's skin table.
        floatingJoystick = FindFirstObjectByType<FloatingJoystick>();
        rgHole = GetComponent<Rigidbody>();
        int index = Array.FindIndex(Singleton< GameData >.Instance.cSVSkinHoles,x => x.ID ==DataSaveManager.playerSaveData.idChosen_skinhole);
        GameObject _skin = Instantiate(Resources.Load<GameObject>(Singleton<GameData>.Instance.cSVSkinHoles[index].URL_Prefab),transform);

        // The skin sits under TF_Skin with zeroed position and unit scale, so FixedUpdate can
        // rotate the skin alone while the root only moves.
        _skin.transform.SetParent(TF_Skin);
        _skin.transform.localPosition = Vector3.zero;
        _skin.transform.localScale = Vector3.one;
    }

    private void OnEnable()
    {
        // Each enable restarts at size index 0 and clears the stun. Scale, speed and slider are
        // not reset here.
        m_currentSize = 0;
        isStun = false;
        VFX_EndGame.gameObject.SetActive(false);
    }

    private void FixedUpdate()
    {
        // Nothing moves and no booster timer is checked while the game is not playing.
        if (!Singleton<GameController>.Instance.isPlaying) return;
        if (!isStun)
        {
            Vector3 targetDir = new Vector3(floatingJoystick.Direction.x, 0, floatingJoystick.Direction.y);

            Debug.Log("Vector3 target :"+targetDir);
            // With smooth time 0.8, a sudden full push right ramps currentDirection from zero
            // toward (1,0,0) over roughly that long, and releasing the stick eases it back, so the
            // hole glides to a stop.
            currentDirection = Vector3.SmoothDamp(currentDirection, targetDir, ref directionVelocity,directionSmoothTime);

            Debug.Log("Vector3 currentDirection :"+currentDirection);
            // LookRotation needs a nonzero vector. A zero direction also means no movement this
            // step.
            if (currentDirection != Vector3.zero)
            {
                Quaternion targetRotation = Quaternion.LookRotation(currentDirection, Vector3.up);

                // The skin turns at most 360 degrees per second toward the movement direction.
                TF_Skin.rotation = Quaternion.RotateTowards(TF_Skin.rotation, targetRotation, 360f * Time.fixedDeltaTime);

                // Example: a direction magnitude of 0.5 and a speed of 0.1 give 0.05 units per
                // step, which is 2.5 units per second at 50 steps per second.
                Vector3 targetPosition = transform.position + currentDirection * m_speed;
                rgHole.MovePosition(targetPosition);
                Debug.Log("m_speed :"+m_speed);
                Debug.Log("New position: "+targetPosition);
            }
        }

        CheckBooster();
    }

    void CheckSize()
    {
        // Killing the previous tween keeps rapid claims from fighting over the slider. The new
        // tween reaches the current experience in 0.3 seconds.
        tweenSlider.Kill();
        tweenSlider = sliderLevel.DOValue(m_currentExp, 0.3f);
        // At most one size-up per call. Example: with ExpToUpSize 50 and experience 52, UpSize
        // runs and experience restarts at 0, so the extra 2 are not carried over.
        if (m_currentExp >= Singleton<GameData>.Instance.cSVHoleDatas[m_currentSize].ExpToUpSize)
        {
            UpSize();
        }
    }

    void CheckUseBoosterSize()
    {
        // The booster adds a flat 0.5, so a table scale of 2 becomes 2.5.
        if (isUpSize)
        {
            m_scale = Singleton<GameData>.Instance.cSVHoleDatas[m_currentSize].Scale + 0.5f;
        }
        else
        {
            m_scale = Singleton<GameData>.Instance.cSVHoleDatas[m_currentSize].Scale;
        }
    }

    public void UpSize()
    {
        VFX_LevelUp.Clear();
        VFX_LevelUp.Play();
        // The index advances before the lookups below, so max value, speed and camera size all
        // come from the new size's row.
        m_currentSize++;
        // m_scale is recomputed after the index change, so the pop animation uses the new size,
        // including any booster bonus.
        CheckUseBoosterSize();
        m_currentExp = 0;
        tweenSlider.Kill();
        sliderLevel.maxValue = Singleton<GameData>.Instance.cSVHoleDatas[m_currentSize].ExpToUpSize;
        m_speed = Singleton<GameData>.Instance.cSVHoleDatas[m_currentSize].Speed;
        sliderLevel.value = m_currentExp;
        // The camera uses the table scale without the booster bonus.
        Singleton<CameraController>.Instance.SetOrthoSizeCamera(Singleton<GameData>.Instance.cSVHoleDatas[m_currentSize].Scale);
        txtSize.text = "Size " + m_currentSize;
        // After 0.4 seconds the hole overshoots to 1.2 times the new scale over 0.2 seconds, then
        // settles to it over 0.1 seconds. The y scale stays 1.
        DOVirtual.DelayedCall(0.4f,
            () =>
                transform.DOScale(new Vector3(m_scale * 1.2f, 1, m_scale * 1.2f), .2f).OnComplete(() =>
                    transform.DOScale(new Vector3(m_scale, 1, m_scale), .1f)));
    }

    public void ClaimExp()
    {
        // Snaps the scale to m_scale, adds ten points, then checks for a size-up.
        transform.localScale = new Vector3(m_scale, 1, m_scale);
        Singleton<GameController>.Instance.currentScore += 10;
        CheckSize();
    }

    public void AddTime()
    {
        VFX_AddTime.Clear();
        VFX_AddTime.Play();
    }

    void CheckBooster()
    {
        if (isMagnet)
        {
            // The magnet radius grows with the hole. SphereCastAll with zero distance gathers
            // items on layerItem around the hole, so at scale 2 the radius is 4.
            float range = 2 * m_scale;
            float pullStrength = 3f;
            float returnDistance = 1f;
            // The magnet lasts 8 seconds, and its remaining time drives booster slider 2.
            if (TimeUntilReset(dateTimeStart_Magnet, 8) > TimeSpan.Zero)
            {
                Singleton<MainCanvas>.Instance.popupGameplay.UpdateSlider(2,
                    TimeUntilReset(dateTimeStart_Magnet, 8));
                foreach (var hit in Physics.SphereCastAll(transform.position, range, Vector3.forward,
                             0, layerItem))
                {
                    Transform _tf = hit.transform;
                    var rb = _tf.GetComponent<Rigidbody>();
                        if (rb == null) continue;

                        // Items within 1 unit of tf_Hole are left to physics and not dragged
                        // further.
                        if (Vector3.Distance(_tf.position, tf_Hole.position) <= returnDistance)
                        {
                            continue;
                        }
                        else
                        {
                            Vector3 forceDirection = (tf_Hole.position - _tf.position).normalized;
                            // Downward pull is dropped and the vector renormalized, so items move
                            // only level or upward toward the hole center.
                            if (forceDirection.y < 0)
                            {
                                forceDirection.y = 0;
                            }

                            forceDirection.Normalize();
                            // Moves 3 units per second whatever the item's mass, since
                            // MovePosition sets the position instead of applying force.
                            Vector3 targetPosition = hit.transform.position + forceDirection * pullStrength * Time.fixedDeltaTime;
                            rb.MovePosition(targetPosition);
                        }
                }
            }
            else
            {
                isMagnet = false;
                Singleton<MainCanvas>.Instance.popupGameplay.ListProgressBooster[2].gameObject.SetActive(false);
                VFX_BoosterMagnet.gameObject.SetActive(false);
            }
        }


        // Freeze lasts 10 seconds. On expiry the ice overlays fade over 0.5 seconds and hide, and
        // time counting is switched back on before OnResume.
        if (isFreeze)
        {
            Singleton<MainCanvas>.Instance.popupGameplay.UpdateSlider(3,
                TimeUntilReset(dateTimeStart_Freeze, 10));
            if (TimeUntilReset(dateTimeStart_Freeze, 10) <= TimeSpan.Zero)
            {
                VFX_BoosterFreeze.gameObject.SetActive(false);
                isFreeze = false;
                foreach (Image item in Singleton<MainCanvas>.Instance.popupGameplay.listImgIce)
                {
                    item.DOFade(0, .5f).From(1).OnComplete(() => item.gameObject.SetActive(false));
                }

                Singleton<MainCanvas>.Instance.popupGameplay.ListProgressBooster[3].gameObject.SetActive(false);
                Singleton<GameController>.Instance.isCountingTime = true;
                Singleton<GameController>.Instance.OnResume();
            }
        }

        // The size booster lasts 10 seconds. On expiry m_scale drops to the table value, the hole
        // shrinks over 1.5 seconds and the camera follows.
        if (isUpSize)
        {
            Singleton<MainCanvas>.Instance.popupGameplay.UpdateSlider(0,
                TimeUntilReset(dateTimeStart_UpSize, 10));
            if (TimeUntilReset(dateTimeStart_UpSize, 10) <= TimeSpan.Zero)
            {
                isUpSize = false;
                CheckUseBoosterSize();
                transform.DOScale(new Vector3(m_scale, 1, m_scale), 1.5f);
                Singleton<CameraController>.Instance.SetOrthoSizeCamera(m_scale);
                Singleton<MainCanvas>.Instance.popupGameplay.ListProgressBooster[0].gameObject.SetActive(false);
            }
        }

        // The indicator lasts 15 seconds, then the gameplay popup turns it off.
        if (isIndicator)
        {
            Singleton<MainCanvas>.Instance.popupGameplay.UpdateSlider(1,
                TimeUntilReset(dateTimeStart_Indicator, 15));
            if (TimeUntilReset(dateTimeStart_Indicator, 15) <= TimeSpan.Zero)
            {
                isIndicator = false;
                Singleton<MainCanvas>.Instance.popupGameplay.ListProgressBooster[1].gameObject.SetActive(false);
                Singleton<MainCanvas>.Instance.popupGameplay.OffIndicator();
            }
        }

        if (isFlash)
        {
            // Flash adds 0.03 to the table speed for 15 seconds. Because m_speed is rewritten
            // every step, a size-up during flash gets the bonus back on the next step.
            if (TimeUntilReset(dateTimeStart_Flash, 15) > TimeSpan.Zero)
            {
                m_speed = Singleton<GameData>.Instance.cSVHoleDatas[m_currentSize].Speed + 0.03f;
            }
            else
            {
                isFlash = false;
                VFX_Flash.gameObject.SetActive(false);
                m_speed = Singleton<GameData>.Instance.cSVHoleDatas[m_currentSize].Speed;
            }
        }
    }

    public void Flash()
    {
        // Calling this again while active restarts the 15-second window. The other boosters ignore
        // repeated activation.
        dateTimeStart_Flash = DateTime.Now;
        isFlash = true;
        VFX_Flash.gameObject.SetActive(true);
        VFX_Flash.Clear();
        VFX_Flash.Play();
    }

    TimeSpan TimeUntilReset(DateTime dateTimeStart, float time)
    {
        // Example: a booster started 3 seconds ago with an 8-second duration gives about 5
        // seconds. The result is zero or negative once expired.
        return dateTimeStart.AddSeconds(time) - DateTime.Now;
    }

    #region Booster

    /// <summary>
    /// Ignored while active, so repeated use neither extends the booster nor stacks the 0.5 bonus.
    /// </summary>
    public void Booster_UpSize()
    {
        if (!isUpSize)
        {
            isUpSize = true;
            CheckUseBoosterSize();
            transform.DOScale(new Vector3(m_scale, 1, m_scale), 1.5f);
            Singleton<CameraController>.Instance.SetOrthoSizeCamera(m_scale);
            dateTimeStart_UpSize = DateTime.Now;
        }
    }

    public void Booster_Freeze()
    {
        if (!isFreeze)
        {
            VFX_BoosterFreeze.gameObject.SetActive(true);
            VFX_BoosterFreeze.Clear();
            VFX_BoosterFreeze.Play();
            dateTimeStart_Freeze = DateTime.Now;
            isFreeze = true;
            // Stops the game's time counting until CheckBooster ends the freeze.
            Singleton<GameController>.Instance.isCountingTime = false;
        }
    }

    public void Booster_Magnet()
    {
        if (!isMagnet)
        {
            VFX_BoosterMagnet.gameObject.SetActive(true);
            VFX_BoosterMagnet.Clear();
            VFX_BoosterMagnet.Play();
            dateTimeStart_Magnet = DateTime.Now;
            isMagnet = true;
        }
    }

    public void Booster_Indicator()
    {
        if (!isIndicator)
        {
            dateTimeStart_Indicator = DateTime.Now;
            isIndicator = true;
        }
    }

    /// <summary>
    /// Moves each active booster's start time later by time seconds, adding that much to its
    /// remaining duration. Flash is not shifted.
    /// </summary>
    public void ReturnTimeBooster(float time)
    {
        if (isFreeze)
        {
            dateTimeStart_Freeze = dateTimeStart_Freeze.AddSeconds(time);
        }

        if (isIndicator)
        {
            dateTimeStart_Indicator = dateTimeStart_Indicator.AddSeconds(time);
        }

        if (isMagnet)
        {
            dateTimeStart_Magnet = dateTimeStart_Magnet.AddSeconds(time);
        }

        if (isUpSize)
        {
            dateTimeStart_UpSize = dateTimeStart_UpSize.AddSeconds(time);
        }
    }

    #endregion

    public void StunByBomb()
    {
        // Spawns a pooled bomb effect half a unit above the hole, shows the stun ring full and
        // blocks movement.
        ObjectPoolingManager.Instance.SpawnPooling("VFX_Bomb",
            new Vector3(transform.position.x, transform.position.y + .5f, transform.position.z));
        imgSliderStun.gameObject.SetActive(true);
        VFX_StunByBomb.gameObject.SetActive(true);
        imgSliderStun.fillAmount = 1;
        VFX_StunByBomb.Clear();
        VFX_StunByBomb.Play();
        isStun = true;

        // Killing the earlier tween skips its OnComplete, so a second bomb restarts the full
        // 5-second stun.
        tweenStun.Kill();
        tweenStun = imgSliderStun.DOFillAmount(0, 5).OnComplete(() =>
        {
            imgSliderStun.gameObject.SetActive(false);
            VFX_StunByBomb.gameObject.SetActive(false);
            isStun = false;
        });
    }

    [SerializeField] private Animator animHoleEating;
    [SerializeField] private Transform TF_Skin;
    [SerializeField] private ParticleSystem VFX_EndGame;

    public void EndGame()
    {
        // Shows and replays the end-game particles and plays the firework sound once.
        VFX_EndGame.gameObject.SetActive(true);
        VFX_EndGame.Clear();
        VFX_EndGame.Play();
        Singleton<SoundManager>.Instance.PlaySoundOneShotButton(SoundType.FireWork);
    }
}
