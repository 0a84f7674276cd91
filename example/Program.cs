using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The start: does the host's part. With no argument it plays a new game from the menu: the
/// player walks right, jumps and reaches the end trigger, which loads the next build scene. With
/// "continue" it resumes the stage saved in the prefs file by the run before.
/// </summary>
public static class Program
{
    const float Step = 1f / 60f;

    public static void Main(string[] Args)
    {
        bool Continue = Args.Length > 0 && Args[0] == "continue";
        Engine.Reset();
        Scenes.Register();
        Engine.LoadScene(0);
        Say("scene loaded: " + SceneManager.GetActiveScene().name);
        Play(1.5f);
        GameManager Manager = GameObject.FindWithTag("GameManager").GetComponent<GameManager>();
        if (Continue)
        {
            Say("menu: Continue (saved stage " + PlayerPrefs.GetInt("Stage") + ")");
            Manager.ContinueGame();
        }
        else
        {
            Say("menu: New Game");
            Manager.StartGame();
        }
        int Scene = WaitForScene(0, 10);
        if (Scene <= 0)
        {
            Say("no stage was loaded");
            Application.Quit();
            return;
        }
        Play(1.5f);
        Say("walking right to the door");
        Input.SetAxis("Horizontal", 1);
        Play(0.5f);
        Input.SetAxis("Horizontal", 0);
        Play(1);
        Say("walking on, and jump");
        Input.SetAxis("Horizontal", 1);
        Play(0.2f);
        Input.SetButton("Jump", true);
        Play(0.3f);
        Input.SetButton("Jump", false);
        WaitForScene(Scene, 10);
        Input.SetAxis("Horizontal", 0);
        Play(1.5f);
        Application.Quit();
        Say("quit");
    }

    // Plays until the active scene is no longer From, or Seconds pass; returns the scene then.
    static int WaitForScene(int From, float Seconds)
    {
        for (float T = 0; T < Seconds && SceneManager.GetActiveScene().buildIndex == From; T += 0.5f)
        {
            Play(0.5f);
        }
        int Now = SceneManager.GetActiveScene().buildIndex;
        if (Now != From)
        {
            Say("scene loaded: " + SceneManager.GetActiveScene().name);
        }
        return Now;
    }

    // Plays frames, and prints the player twice a second and whenever the prompt changes.
    static void Play(float Seconds)
    {
        for (int Frame = 1; Frame <= Math.Round(Seconds / Step); Frame++)
        {
            Engine.Frame(Step);
            GameObject P1 = GameObject.FindWithTag("Player");
            if (P1 == null)
            {
                continue;
            }
            PlayerPlatformerController Player = P1.GetComponent<PlayerPlatformerController>();
            string Prompt = Player.InfoPlayerToPress ? P1.transform.Find("Canvas/Panel/Text").GetComponent<Text>().text : "";
            if (Frame % 30 == 0 || Prompt != LastPrompt)
            {
                Say(string.Format("player at {0} {1}{2}", P1.transform.position,
                    Player.InfoGrounded ? "grounded" : "in the air", Prompt == "" ? "" : ", prompt: " + Prompt));
            }
            LastPrompt = Prompt;
        }
    }

    static string LastPrompt = "";

    static void Say(string Line)
    {
        Console.WriteLine(string.Format("{0,6:F2}s  {1}", Time.unscaledTime, Line));
    }
}
