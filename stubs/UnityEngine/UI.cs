// Stand-in for UnityEngine.UI (Image, Text, RawImage, Button), UnityEngine.SceneManagement and
// UnityEngine.Video: they hold their state; the scenes are the ones the host registers with Engine.
using System;

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        internal int sceneIndex;
        public float progress { get; internal set; }
        public bool isDone { get; internal set; }
        public bool allowSceneActivation = true;
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class RawImage : Graphic { }

    /// <summary>
    /// This Button has only interactable and no onClick event, unlike Unity's Button, which invokes
    /// onClick when clicked.
    /// </summary>
    public class Button : Behaviour
    {
        public bool interactable = true;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
        public int buildIndex { get; internal set; }
    }

    public static class SceneManager
    {
        public static int sceneCountInBuildSettings { get { return Engine.SceneCount; } }

        public static Scene GetActiveScene() { return Engine.ActiveScene; }

        public static AsyncOperation LoadSceneAsync(int buildIndex) { return Engine.LoadAsync(buildIndex); }

        public static AsyncOperation LoadSceneAsync(string name) { return Engine.LoadAsync(Engine.SceneIndex(name)); }
    }
}

namespace UnityEngine.Video
{
    public class VideoClip : Object
    {
        public double length { get; private set; }

        // The host gives each clip its length in seconds.
        public VideoClip(string name, double length)
        {
            this.name = name;
            this.length = length;
        }
    }

    // Its time advances while it plays, up to the clip's length.
    public class VideoPlayer : Behaviour
    {
        public VideoClip clip;
        public bool playOnAwake = true;
        public bool isLooping;
        public double time;

        public bool isPlaying { get; private set; }

        public void Play() { isPlaying = true; }
        public void Pause() { isPlaying = false; }

        public void Stop()
        {
            isPlaying = false;
            time = 0;
        }

        internal override void Activated(bool on)
        {
            if (on && playOnAwake) Play();
            if (!on) Stop();
        }

        internal override void Tick()
        {
            if (!isPlaying || clip == null || !enabled) return;
            time += Time.deltaTime;
            if (time < clip.length) return;
            if (isLooping) time -= clip.length;
            else
            {
                time = clip.length;
                isPlaying = false;
            }
        }
    }
}
