// The start: hosts one game, BooringBathroom, on the stand-in engine, as the app does in Unity.
// It builds the bathroom, then reads the player's clicks from standard input, one object name a line.
using System;
using System.Linq;
using EduUtils.GameUtil;
using EduUtils.Visual;
using UnityEngine;

// The scene is set up only after this reset; the objects below make up the whole scene.
Engine.Reset();
// Camera.main returns only an active object that carries this tag and an enabled Camera.
var camera = new GameObject("Main Camera") { tag = "MainCamera" };
camera.AddComponent<Camera>();

// All the things become children of this single object, which the game gets as its only level.
var bathroom = new GameObject("bathroom");
bathroom.SetActive(false);
string[] things = { "good_sink", "good_bathtub", "good_mirror", "good_towel", "toy_car", "shoe", "banana" };
for (int i = 0; i < things.Length; i++)
{
    var thing = new GameObject(things[i]);
    thing.transform.SetParent(bathroom.transform);
    // Places the seven things 2 units apart along x, centred on 0. For example, index 0 sits at
    // -6, index 3 at 0 and index 6 at 6.
    thing.transform.position = new Vector3(i * 2 - 6, 0, 0);
    thing.AddComponent<BoxCollider2D>();
}

var hearts = new GameObject("hearts").AddComponent<LifeHUD>();
// LifeHUD counts its children as hearts, so three children give three lives. Each decreaseLifes
// call hides the last heart still showing.
for (int i = 0; i < 3; i++)
    new GameObject("heart" + i).transform.SetParent(hearts.transform);

var sparkles = new GameObject("sparkles");
ParticleSystem.MainModule main = sparkles.AddComponent<ParticleSystem>().main;
main.duration = 0.5f;
// Once the particle system is no longer alive, the cleaner raises its event and destroys the
// sparkles.
var effect = sparkles.AddComponent<ParticleSystemCleaner>();
Engine.Prefab(sparkles);

var game = new GameObject("game").AddComponent<BooringBathroom>();
game.levels = new[] { bathroom };
game.lifeHud = hearts;
game.goodClickEffect = effect;
game.GoodFX = AudioClip.Create("good", 22050, 1, 44100, false);
game.BadFx = AudioClip.Create("bad", 22050, 1, 44100, false);
// Stays null until GameEnded fires. die raises that event at most once, with 1 for a win and 0 for
// a loss, and that ends the input loop.
int? result = null;
game.GameEnded += status =>
{
    result = status;
    Console.WriteLine(status == 1 ? "Result: won" : "Result: lost");
};

Engine.Run(0.1f);
Console.WriteLine("In the bathroom: " + string.Join(", ", things) + ". Type a name to click it.");
string line;
while (result == null && (line = Console.ReadLine()) != null)
{
    // Searches every Transform, not just the bathroom's things, so a name like hearts also
    // matches. If two objects share a name, the first one found wins.
    Transform target = UnityEngine.Object.FindObjectsOfType<Transform>().FirstOrDefault(t => t.name == line.Trim());
    if (target == null)
    {
        Console.WriteLine("There is no " + line.Trim() + " in the bathroom.");
        continue;
    }
    Engine.Click(target.gameObject);
    // Lets the engine run on after the click and stops early once the game has ended.
    Engine.RunUntil(() => result != null, 1);
}
// Reached when standard input ends before the game does.
if (result == null)
    Console.WriteLine("The game has not ended.");
