/*
 * Drives the hole through scene steps and checks how movement, experience, boosters, bomb stuns
 * and end-of-game effects show up in its transform, camera, UI and console output. Each test
 * starts from the fresh scene the base class builds and advances it with Steps or Host.Step.
 * Private speed is read through reflection, and scene objects are looked up by name. Booster
 * timers are shortened with ReturnTimeBooster instead of by waiting out real time.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class HoleTests : SceneTest
{
    HoleController hole => scene.hole;
    Vector3 Position => hole.transform.position;
    /// <summary>
    /// m_speed is not public, so it is read by reflection; its resting value of 0.05 matches the
    /// per-step move checked in the first test.
    /// </summary>
    float Speed => (float)Field("m_speed").GetValue(hole);
    float CameraSize => Get<Camera>("Main Camera").orthographicSize;

    static bool Shown(string name) => GameScene.Object(name).activeSelf;

    /// <summary>
    /// Booster bars are picked by index, as the tests below use them: 0 upsize, 1 indicator, 2
    /// magnet, 3 freeze.
    /// </summary>
    bool BarShown(int index) => scene.popup.ListProgressBooster[index].gameObject.activeSelf;

    [Fact]
    public void SkinLoadsAndTheHoleFollowsTheJoystickWhilePlaying()
    {
        DataSaveManager.playerSaveData.idChosen_skinhole = 1;
        scene.joystick.Direction = new Vector2(1, 0);
        Steps(1);
        Transform skinRoot = GameScene.Object("TF_Skin").transform;
        Assert.Same(skinRoot, GameScene.Object("Skin_1(Clone)").transform.parent);
        // After a single step the hole has moved, but by far less than a full 0.05 step.
        Assert.InRange(Position.x, 1e-6f, 0.005f);
        Steps(200);
        float x = Position.x;
        Steps(1);
        // After 200 steps the movement is steady at 0.05 per step along the joystick's x, with no
        // drift in z.
        Assert.Equal(0.05, Position.x - x, 3);
        Assert.Equal(0, Position.z);
        Assert.Equal(Quaternion.LookRotation(new Vector3(1, 0, 0), Vector3.up), skinRoot.rotation);
        // Clearing isPlaying must hold the hole still even with the joystick still pushed.
        scene.game.isPlaying = false;
        x = Position.x;
        Steps(5);
        Assert.Equal(x, Position.x);
    }

    [Fact]
    public void ExperienceAtTheTablesMarkGrowsTheHole()
    {
        Steps(50);
        Slider slider = Get<Slider>("SliderLevel");
        // Claiming 20 experience leaves a score of 10 and a slider of 20 after settling; another
        // 30 fills the bar of 50, so the hole reaches size 2 with more speed and a wider camera.
        hole.m_currentExp = 20;
        hole.ClaimExp();
        Steps(20);
        Assert.Equal(10, scene.game.currentScore);
        Assert.Equal(20, slider.value);
        hole.m_currentExp = 30;
        hole.ClaimExp();
        Assert.Equal(0, hole.m_currentExp);
        Assert.Equal(50, slider.maxValue);
        Assert.Equal(0.06f, Speed);
        Assert.Equal(15, CameraSize);
        Assert.Equal("Size 2", Get<TMPro.TextMeshPro>("TxtSize").text);
        float peak = 0;
        // Scale overshoots to 1.8 before settling at 1.5, so the peak is tracked on every step.
        for (int i = 0; i < 50; i++)
        {
            Host.Step();
            peak = Math.Max(peak, hole.transform.localScale.x);
        }
        Assert.Equal(1.8, peak, 3);
        Assert.Equal(1.5, hole.transform.localScale.x, 3);
    }

    [Fact]
    public void UpSizeAndFlashEndOnTimeAndUseDoesNotExtendThem()
    {
        Steps(1);
        hole.Booster_UpSize();
        hole.Flash();
        Steps(1);
        Assert.Equal(1.5f, hole.m_scale);
        Assert.Equal(15, CameraSize);
        Assert.Equal(0.08f, Speed, 3);
        Assert.True(BarShown(0));
        // Winding the booster clock back 10 ends UpSize. The second Booster_UpSize in the same
        // frame must not restart it, so scale drops to 1 and the camera to 10.
        hole.ReturnTimeBooster(-10);
        hole.Booster_UpSize();
        Steps(1);
        Assert.Equal(1, hole.m_scale);
        Assert.Equal(10, CameraSize);
        Assert.False(BarShown(0));
        // Speed stays raised because Flash runs on its own timer, which ReturnTimeBooster does not
        // touch.
        Assert.Equal(0.08f, Speed, 3);
        // The flash start time is moved 15 seconds back directly, since that is the only way to
        // expire it here.
        Field("dateTimeStart_Flash").SetValue(scene.hole, DateTime.Now.AddSeconds(-15));
        Steps(1);
        Assert.Equal(0.05f, Speed);
        Assert.False(Shown("VFX_Flash"));
    }

    [Fact]
    public void FreezeStopsTheClockUntilItMeltsAndTheIndicatorEndsLater()
    {
        Steps(1);
        hole.Booster_Freeze();
        hole.Booster_Indicator();
        Steps(1);
        Assert.False(scene.game.isCountingTime);
        // Right after starting, the freeze bar counts down from 10.
        Assert.InRange(scene.popup.ListProgressBooster[3].value, 9.9f, 10);
        hole.ReturnTimeBooster(-10);
        Steps(1);
        Assert.True(scene.game.isCountingTime);
        Assert.False(BarShown(3) || Shown("VFX_BoosterFreeze"));
        // The indicator outlives freeze, so its bar and object are still shown.
        Assert.True(BarShown(1) && Shown("Indicator"));
        Steps(30);
        // The ice images are hidden within 30 steps of the melt.
        Assert.All(scene.popup.listImgIce, ice => Assert.False(ice.gameObject.activeSelf));
        hole.ReturnTimeBooster(-5);
        Steps(1);
        Assert.False(BarShown(1) || Shown("Indicator"));
    }

    [Fact]
    public void MagnetPullsItemsInRangeAlongTheGround()
    {
        Steps(1);
        Transform far = scene.items[0].transform, near = scene.items[1].transform, above = scene.items[2].transform;
        far.position = new Vector3(1.5f, 0, 0);
        near.position = new Vector3(0.5f, 0, 0);
        above.position = new Vector3(1.2f, 1, 0);
        Vector3 ahead = scene.items[3].transform.position;
        // An item-layer collider without a Rigidbody must not stop the magnet pass.
        new GameObject("NoRigidbody") { layer = GameScene.ItemLayer }.AddComponent<Collider>();
        hole.Booster_Magnet();
        Steps(1);
        // The far item at 1.5 is pulled 0.06 to 1.44 and the near one at 0.5 stays put. The raised
        // item keeps y at 1 while x goes from 1.2 to 1.14, so the pull runs along the ground; item
        // 3 is out of reach.
        Assert.Equal(new Vector3(1.44f, 0, 0), far.position);
        Assert.Equal(new Vector3(0.5f, 0, 0), near.position);
        Assert.Equal(new Vector3(1.14f, 1, 0), above.position);
        Assert.Equal(ahead, scene.items[3].transform.position);
        // A shift of +5 and then -12 still leaves the magnet on; one more step back of 1 ends it.
        hole.ReturnTimeBooster(5);
        hole.ReturnTimeBooster(-12);
        Steps(1);
        Assert.True(hole.isMagnet && BarShown(2));
        hole.ReturnTimeBooster(-1);
        Steps(1);
        Assert.False(hole.isMagnet || BarShown(2) || Shown("VFX_BoosterMagnet"));
    }

    [Fact]
    public void BombStunsTheHoleForFiveSecondsWhileBoostersRunOut()
    {
        scene.joystick.Direction = new Vector2(1, 0);
        Steps(1);
        hole.Booster_Indicator();
        hole.StunByBomb();
        GameObject bomb = GameScene.Object("VFX_Bomb");
        // The bomb effect appears half a unit above the hole.
        Assert.Equal(Position + new Vector3(0, 0.5f, 0), bomb.transform.position);
        Image stunBar = Get<Image>("ImgSliderStun");
        Vector3 before = Position;
        // Winding back 15 lets the indicator run out during the stun.
        hole.ReturnTimeBooster(-15);
        Steps(125);
        // At 125 steps the stun bar is half full, and the hole has not moved despite the joystick.
        Assert.Equal(0.5, stunBar.fillAmount, 2);
        Assert.Equal(before, Position);
        Assert.False(hole.isIndicator);
        // By 252 steps the stun is over, its bar is hidden, and the hole moves again.
        Steps(127);
        Assert.False(stunBar.gameObject.activeSelf);
        Assert.True(Position.x > before.x);
        bomb.SetActive(false);
        // StunByBomb reactivates a bomb effect that was hidden.
        hole.StunByBomb();
        Assert.True(bomb.activeSelf);
        Steps(200);
        // A new stun after the first has ended shows its bar again 100 steps in.
        hole.StunByBomb();
        Steps(100);
        Assert.True(stunBar.gameObject.activeSelf);
    }

    [Fact]
    public void AddTimeAndEndGamePlayTheirEffects()
    {
        hole.AddTime();
        hole.EndGame();
        Assert.True(Get<ParticleSystem>("VFX_AddTime").isPlaying);
        Assert.True(Shown("VFX_EndGame") && Get<ParticleSystem>("VFX_EndGame").isPlaying);
        // EndGame writes the firework sound to the captured console.
        Assert.Contains("Sound: FireWork", output.ToString());
    }
}
