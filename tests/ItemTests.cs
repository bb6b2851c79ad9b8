/*
 * Checks item claims, saved counters, pooled item reuse, JSON level and map data, and the
 * networked room reset against the scene the base class builds. Claims are observed through the
 * sound and haptic lines on the captured console, through the UI texts, and through save data
 * reloaded from the test's own folder. The room test uses Mirror connections to walk through the
 * first, second and third player joins.
 */
using Mirror;
using Newtonsoft.Json;
using TMPro;
using UnityEngine;
using Xunit;

public class ItemTests : SceneTest
{
    [Fact]
    public void ClaimPlaysTheEffectOfEachType()
    {
        Steps(1);
        scene.items[0].ClaimAndDestroy();
        Assert.False(scene.items[0].coll.enabled);
        // Each claim logs its sound and then its haptic; a plain item eats with a light impact.
        Assert.EndsWith("Sound: Eating_1\nHaptic: LightImpact\n", output.ToString());
        scene.items[2].ClaimAndDestroy();
        Assert.Contains("Sound: Bomb\nHaptic: HeavyImpact", output.ToString());
        // Claiming the bomb item starts a stun, shown by its slider.
        Assert.True(GameScene.Object("ImgSliderStun").activeSelf);
        scene.game.isPlaying = false;
        // Claiming item 5 restarts play even when play has stopped.
        scene.items[5].ClaimAndDestroy();
        Assert.True(scene.game.isPlaying);
        Assert.All(new[] { 0, 2, 5 }, i => Assert.False(scene.items[i].gameObject.activeSelf));
    }

    [Fact]
    public void EventAndCoinClaimsAreCountedAndSaved()
    {
        Steps(1);
        scene.items[3].ClaimAndDestroy();
        scene.items[4].ClaimAndDestroy();
        Assert.Equal("1", Get<TextMeshProUGUI>("TxtEventClaim").text);
        Assert.Equal("5", Get<TextMeshProUGUI>("TxtCoinClaim").text);
        // Clearing the cached data makes the next read load from the per-test save folder, which
        // shows that the claims were written.
        DataSaveManager.playerSaveData = null;
        DataSaveManager.dailyRewardData = null;
        Assert.Equal(15, DataSaveManager.playerSaveData.m_coin);
        Assert.Equal(1, DataSaveManager.dailyRewardData.m_EventClaim);
    }

    [Fact]
    public void PlacedItemsComeBackFromThePoolReady()
    {
        Steps(1);
        ItemController item = scene.items[0];
        item.Init(new Vector3(2, 2, 2), 30, new Vector3(0, 90, 0));
        Assert.Equal(new Vector3(2, 2, 2), item.transform.localScale);
        Assert.Equal(Quaternion.Euler(new Vector3(0, 90, 0)), item.transform.rotation);
        Assert.Equal(30, item.m_expBonus);
        // Init leaves the item with index -1.
        Assert.Equal(-1, item.m_index);
        item.ClaimAndDestroy();
        // Reactivating the item after a claim restores its collider and its frozen rotation.
        item.UnFreezeRot();
        item.gameObject.SetActive(true);
        Assert.True(item.coll.enabled && item.rgItem.freezeRotation);
        ItemGridController tile = new GameObject("Tile").AddComponent<ItemGridController>();
        tile.Init(new Vector3(3, 1, 3), new Vector3(0, 45, 0));
        Assert.Equal(new Vector3(3, 1, 3), tile.transform.localScale);
        // A grid tile's Init sets its scale but leaves its position at zero.
        Assert.Equal(Vector3.zero, tile.transform.position);
    }

    [Fact]
    public void LevelAndMapJsonReadIntoTheirData()
    {
        // Newtonsoft accepts unquoted names and single quotes. An empty position entry still
        // parses, so the second Car entry carries exp 8.
        LevelData level = JsonConvert.DeserializeObject<LevelData>("{objects:[{name:'Box',posObject:[{position:{x:1,y:0,z:2},exp:5}]},{name:'Car',posObject:[{},{exp:8}]}]}");
        Assert.Equal(new Vector3(1, 0, 2), level.objects[0].posObject[0].position);
        Assert.Equal(5, level.objects[0].posObject[0].exp);
        Assert.Equal(8, level.objects[1].posObject[1].exp);
        MapData map = JsonConvert.DeserializeObject<MapData>("{tiles:[{name:'Road',posObject:[{rotation:{x:0,y:90,z:0}}]}]}");
        Assert.Equal(new Vector3(0, 90, 0), map.tiles[0].posObject[0].rotation);
    }

    [Fact]
    public void RoomResetsForTheFirstPlayerAndRefusesTheThird()
    {
        scene.network.StartServer();
        // Starting the server twice still spawns only one ResetManager.
        scene.network.StartServer();
        Assert.NotNull(Assert.Single(NetworkServer.spawned).GetComponent<ResetManager>());
        GameObject claimed = scene.items[0].gameObject;
        Vector3 home = claimed.transform.position;
        claimed.transform.position = new Vector3(9, 9, 9);
        claimed.SetActive(false);
        // The first player puts the moved, hidden item back at its home position and reactivates
        // it; the second player does not.
        scene.network.OnServerAddPlayer(new NetworkConnectionToClient(1));
        Assert.Equal(home, claimed.transform.position);
        Assert.True(claimed.activeSelf);
        claimed.SetActive(false);
        scene.network.OnServerAddPlayer(new NetworkConnectionToClient(2));
        Assert.False(claimed.activeSelf);
        NetworkConnectionToClient third = new NetworkConnectionToClient(3);
        // A third connection is refused: it is not counted, gets no identity and is not ready.
        scene.network.OnServerAddPlayer(third);
        Assert.Equal(2, scene.network.numPlayers);
        Assert.Null(third.identity);
        Assert.False(third.isReady);
    }
}
