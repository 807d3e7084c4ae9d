/*
 * Drives the game scene from standard input. It optionally seeds Random and overrides the database
 * address, then loads the scene that SceneGame registers. Each command becomes a drag, a timed run
 * or a button press, and after each one the loop prints the game time, the snake's position and
 * length, the score and the stars.
 */
using System;
using System.Globalization;
using UnityEngine;

// Builds the game scene and runs it from commands on standard input, one a line: left, right, wait
// (or an empty line), rocket, boomb, power, continue. An optional argument seeds Random.
if (args.Length > 0)
{
    // int.Parse throws on a non-numeric first argument, so the seed must be an integer.
    UnityEngine.Random.InitState(int.Parse(args[0]));
}
string url = Environment.GetEnvironmentVariable("FIREBASE_URL");
// An unset or empty variable keeps the Config default.
if (!string.IsNullOrEmpty(url))
{
    Config.FIREBASE_URL = url;
}
SceneGame.Register();
Engine.LoadScene("SceneGame");
string line;
// Stops when input ends or when a command has left the game scene.
while (Engine.scene == "SceneGame" && (line = Console.ReadLine()) != null)
{
    GameManager gameManager = SceneGame.gameManager;
    switch (line.Trim())
    {
        case "left":
            SceneGame.Drag(-1);
            break;
        case "right":
            SceneGame.Drag(1);
            break;
        case "":
        case "wait":
            SceneGame.Run(0.5f);
            break;
        case "rocket":
            SceneGame.Press(gameManager.imageButtonRocket.gameObject, gameManager.ClickRocket);
            break;
        case "boomb":
            SceneGame.Press(gameManager.imageButtonBoomb.gameObject, gameManager.ClickBoomb);
            break;
        case "power":
            SceneGame.Press(gameManager.imageButtonPower.gameObject, gameManager.ClickPower);
            break;
        case "continue":
            SceneGame.Press(gameManager.panelGameOver, gameManager.ClickContinue);
            break;
        default:
            Console.WriteLine("unknown command: " + line);
            // An unknown command runs no frame and prints no status line.
            continue;
    }
    if (Engine.scene != "SceneGame")
    {
        break;
    }
    Vector3 position = SceneGame.snake.transform.position;
    // The invariant culture keeps a dot as the decimal point; a time of 1.5 prints as 1.50s.
    Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "{0:0.00}s x={1:0.00} y={2:0.00} length={3} score={4} stars={5}",
        Time.time, position.x, position.y, SceneGame.snake.listGameObject.Count, gameManager.score, gameManager.stars));
}
if (Engine.scene != "SceneGame")
{
    Console.WriteLine(Engine.scene + " loaded");
}
