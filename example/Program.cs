using System;
using System.Globalization;
using Mirror;
using TMPro;
using UnityEngine;

// Plays Unity's part: builds the scene, starts the server and lets two players join, then runs the
// player loop with the joystick held at (x, y) for the given number of physics steps.
GameScene scene = new GameScene();
scene.network.StartServer();
scene.network.OnServerAddPlayer(new NetworkConnectionToClient(1));
scene.network.OnServerAddPlayer(new NetworkConnectionToClient(2));
scene.joystick.Direction = new Vector2(float.Parse(args[0], CultureInfo.InvariantCulture), float.Parse(args[1], CultureInfo.InvariantCulture));
for (int i = 0; i < int.Parse(args[2]); i++)
{
    Host.Step();
}
Console.WriteLine("Hole at " + scene.hole.transform.position + ", " + GameScene.Object("TxtSize").GetComponent<TextMeshPro>().text + ", score " + scene.game.currentScore);
