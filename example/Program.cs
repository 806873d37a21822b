// The start: plays the Unity editor's part (the two scenes that it would have saved) and the
// player's (the frame loop and the keys). Each character of a line on standard input is one action:
// p clicks Play, . a short Space press, - a long one, w waits 1 s, q presses Escape.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// Seconds per simulated frame: 20 frames make the 1 s of w, a short press holds Space for 2
    /// frames (0.1 s) and a long one holds it for 10 (0.5 s).
    /// </summary>
    const float Frame = .05f;
    /// <summary>
    /// Set to the new menu's Show each time the Menu scene is built; until Menu has been loaded it
    /// is null, so a p before that throws.
    /// </summary>
    static Action playButton;
    /// <summary>
    /// Null until a Game scene is built, hence the ?. below; after that it keeps pointing at the
    /// last one built, which the tests read.
    /// </summary>
    public static GameManager gameManager;

    public static void Main()
    {
        RegisterScenes();
        SceneManager.LoadScene("Menu");
        string line;
        // quitCalled is tested before ReadLine, so after a q no further line is consumed; the flag
        // is never reset.
        while (!Application.quitCalled && (line = Console.ReadLine()) != null)
        {
            Play(line);
            Console.WriteLine("Plane: " + gameManager?.plane1.transform.position);
        }
    }

    public static void RegisterScenes()
    {
        // Engine.Load runs these builders after dropping the previous scene's behaviours, so each
        // load makes fresh objects.
        Engine.scenes["Menu"] = () => playButton = Make<MainMenu>("Menu").Show;
        Engine.scenes["Game"] = () =>
        {
            GameManager.Press S = GameManager.Press.SHORT, L = GameManager.Press.LONG;
            PlaneBehaviour plane = Make<PlaneBehaviour>("Plane");
            gameManager = Make<GameManager>("GameManager");
            gameManager.lastPresses = new List<GameManager.Press>();
            // The Morse code of the digits.
            gameManager.pressesFor1 = new List<GameManager.Press> { S, L, L, L, L };
            gameManager.pressesFor2 = new List<GameManager.Press> { S, S, L, L, L };
            gameManager.pressesFor3 = new List<GameManager.Press> { S, S, S, L, L };
            gameManager.pressesFor4 = new List<GameManager.Press> { S, S, S, S, L };
            gameManager.pressesFor5 = new List<GameManager.Press> { S, S, S, S, S };
            gameManager.imgSpace = Make<Image>("Space");
            gameManager.source = Make<AudioSource>("Audio");
            // The clips carry only names, which the stub's AudioSource prints when one is played.
            gameManager.win = new AudioClip { name = "win" };
            gameManager.lose = new AudioClip { name = "lose" };
            gameManager.spawn = new AudioClip { name = "spawn" };
            gameManager.shortSound = new AudioClip { name = "short" };
            gameManager.longSound = new AudioClip { name = "long" };
            gameManager.bufferScreen = Make<Text>("Buffer");
            gameManager.codeLabel = Make<TextMesh>("Code");
            gameManager.scoreLabel = Make<Text>("Score");
            gameManager.scoreLabel.text = "0";
            gameManager.startPoint1 = new GameObject("Start").transform;
            gameManager.endPoint1 = new GameObject("End").transform;
            // Start stays at the default origin, so the route runs from x 0 to x 10.
            gameManager.endPoint1.position = new Vector3(10f, 0f, 0f);
            gameManager.plane1 = plane.gameObject;
            plane.init = gameManager.startPoint1;
            plane.end = gameManager.endPoint1;
            plane.gameManager = gameManager;
            plane.speed = .05f;
        };
    }

    /// <summary>
    /// The component takes the object's name, which prefixes its console lines, as in Score: 100.
    /// </summary>
    static T Make<T>(string name) where T : Component, new() => new GameObject(name).AddComponent<T>();

    public static void Play(string keys)
    {
        foreach (char key in keys)
        {
            switch (key)
            {
                // The extra frame gives any behaviour that the click added its Start call.
                case 'p': playButton(); Frames(1); break;
                case '.': Hold(KeyCode.Space, 2); break;
                case '-': Hold(KeyCode.Space, 10); break;
                case 'w': Frames(20); break;
                case 'q': Hold(KeyCode.Escape, 1); break;
            }
        }
    }

    /// <summary>
    /// A press reaches Input only on the next step, so GetKeyDown holds in the first of the frames
    /// and GetKeyUp in the frame after them; for a long press these two frames are 10 frames, 0.5
    /// s, apart.
    /// </summary>
    static void Hold(KeyCode key, int frames)
    {
        Input.Press(key);
        Frames(frames);
        Input.Release(key);
        Frames(1);
    }

    public static void Frames(int count)
    {
        for (int i = 0; i < count; i++)
        {
            Engine.Step(Frame);
        }
    }
}
