// The start. Unity would load the title menu and Level1 from their scenes; this program stands in
// for those scenes: it builds their objects in code, feeds a few inputs through the scripts' own
// handlers and lets the stand-in's player loop run them, printing what changes.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;
using static Scenes;

InputAction.CallbackContext pressed = new InputAction.CallbackContext(null, true);
Dictionary<string, Renderer> watched = new Dictionary<string, Renderer>();
Dictionary<string, bool> shown = new Dictionary<string, bool>();
int scenesSeen = 0;

void Say(string line) => Console.WriteLine($"{Time.time,6:0.00}s  {line}");

// Runs frames until the next scene is asked for, printing each change on the way.
void RunUntilScene(string scene)
{
    do
    {
        Host.Frame();
        foreach (KeyValuePair<string, Renderer> w in watched)
        {
            if (shown[w.Key] != w.Value.enabled)
            {
                shown[w.Key] = w.Value.enabled;
                Say($"{w.Key} {(w.Value.enabled ? "shows" : "hides")}");
            }
        }
    }
    while (Host.ScenesAsked.Count == scenesSeen && Time.time < 60);
    scenesSeen = Host.ScenesAsked.Count;
    Say($"scene asked: {Host.ScenesAsked[^1]}");
    if (Host.ScenesAsked[^1] != scene)
    {
        throw new InvalidOperationException($"expected {scene}");
    }
}

// Title menu.
GameObject play = BuildMenuButton("ButtonPlay"), quit = BuildMenuButton("ButtonQuit");
GameObject title = Make("Menu");
title.AddComponent<Image>();
Menu menu = title.AddComponent<Menu>();
Host.Set(menu, "MenuMusicRoute", "event:/Music/Menu");
Host.Set(menu, "ButtonPlay", play);
Host.Set(menu, "ButtonQuit", quit);
MenuInputController pad = title.AddComponent<MenuInputController>();
title.AddComponent<MenuChange>().Images = new[] { new Sprite(), new Sprite() };
play.GetComponent<Button>().onClick.AddListener(menu.changeScene);
quit.GetComponent<Button>().onClick.AddListener(menu.exitGame);
title.SetActive(true);
Host.Run(0.5f);
Say("menu: press Play");
pad.OnButtonPress(pressed);
RunUntilScene("Level1");

// Level1: the computer, then the player who finds it, a red wall and a red enemy up the room.
BuildComputer(8);
GameObject player = BuildPlayer(0, 0, new Material()).player;
GameObject wall = Make("Wall", 3, 2);
wall.AddComponent<SpriteRenderer>();
Box(wall);
Masked(wall, MaskColors.Red);
wall.SetActive(true);
MaskedEnemy enemy = BuildEnemy(5, 6, facing: -90, boundsHeight: 2);
watched["red wall"] = wall.GetComponent<SpriteRenderer>();
watched["red enemy"] = enemy.GetComponent<SpriteRenderer>();
foreach (KeyValuePair<string, Renderer> w in watched)
{
    shown[w.Key] = w.Value.enabled;
}
PlayerInputController input = player.GetComponent<PlayerInputController>();
player.GetComponent<MaskManager>().OnMaskChanged += mask => Say($"lens: {mask}");

Say("player: walk right");
input.OnMove(new InputAction.CallbackContext(new Vector2(1, 0), true));
Host.Run(1.2f);
Say("player: red lens");
input.OnColorChangeRed(pressed);
RunUntilScene("Level2");
