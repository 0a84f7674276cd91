/*
 * Runs scene flow for the game. On each scene start it applies the saved quality level, silences
 * most audio, pulls the camera back and darkens post-processing exposure. Every frame after that
 * it eases exposure, bloom, camera depth and volume back up, and fades a loading overlay. Menu
 * buttons, a player trigger and SpecificScene start coroutines that darken the exposure again
 * while an asynchronous load runs, then allow activation once progress reaches 0.9. The shared
 * asyncload field acts as a busy flag for most entry points, LoadScene stops Update from
 * brightening during a transition, and PlayerPrefs carries quality, stage index and spawn keys
 * between scenes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.PostProcessing;
using Spine.Unity;
using UnityEngine.UI;

public class GameManager : MonoBehaviour
{
    /// <summary>
    /// Set true when a transition begins. While it is true, Update stops raising exposure and
    /// bloom, and OnTriggerEnter2D and SpecificScene refuse to start another load. Start resets it
    /// to false in each new scene.
    /// </summary>
    public bool LoadScene;
    /// <summary>
    /// Found by name in Start; ExitGame calls ClearMemoryPlayerPref on it when present.
    /// </summary>
    public GameObject Memory;

    //Camera Zoom In
    public PostProcessingProfile _thepostprocessingprofile;
    /// <summary>
    /// Camera position recorded in Start before the camera is moved to z = -10; Update eases the
    /// camera's z back toward this stored value.
    /// </summary>
    Vector3 CamPosition;

    //Start Transition
    public Animator BlackPanel;
    public SkeletonAnimation SkelAnim;

    /// <summary>
    /// Null means no load is running. A coroutine assigns it only after at least one yield, and
    /// StartGame, ContinueGame, ExitGame, ReloadScene, OnTriggerEnter2D and OnApplicationQuit all
    /// check it for null.
    /// </summary>
    public AsyncOperation asyncload;

    //Continue
    public GameObject Menu;

    //Volume Transition
    public bool MaintainVolume;
    /// <summary>
    /// Filled in Start from Resources.FindObjectsOfTypeAll, which includes inactive objects;
    /// OriginalVol is indexed in step with this array.
    /// </summary>
    public GameObject[] Volumes;
    /// <summary>
    /// Starts at 10 and counts down in unscaled seconds; ControlVolume can switch MaintainVolume on
    /// only once it is at or below zero.
    /// </summary>
    public float timer;

    /// <summary>
    /// Volume each AudioSource had in Start, at the same index as its object in Volumes; entries
    /// for objects without an AudioSource stay 0.
    /// </summary>
    public float[] OriginalVol;



    //Setting Set
    public int SettingLow;

    public GameObject[] ParticlesToSetQuality;
    ParticleSystem myParticleSystem;
    /// <summary>
    /// The emission module writes straight through to its particle system, so setting rateOverTime
    /// needs no write-back.
    /// </summary>
    ParticleSystem.EmissionModule emissionModule;

    //Cursor
    public float mousetimer;

    //Loading
    public GameObject CanvasLoading;
    /// <summary>
    /// Update lerps the PanelBlackPanel image toward this colour while the player is dead or a load
    /// runs, and toward FadedBlackCanvas otherwise.
    /// </summary>
    public Color BlackCanvasOriginal;
    public Color FadedBlackCanvas;

    public GameObject Player;

    void Start()
    {
        // Update reads PlayerPlatformerController from this object every frame, so the scene needs
        // an object tagged Player.
        Player = GameObject.FindGameObjectWithTag("Player");
        CanvasLoading = GameObject.Find("CanvasLoading");
        // The overlay starts at BlackCanvasOriginal so the first frames are covered until Update
        // fades it.
        CanvasLoading.transform.Find("PanelBlackPanel").GetComponent<Image>().color = BlackCanvasOriginal;

        // A missing key means no choice has been saved yet, so the code defaults to 0 and stores
        // it so later scenes read the same value.
        if (PlayerPrefs.HasKey("QualitySetting"))
        {
            SettingLow = PlayerPrefs.GetInt("QualitySetting");
        }
        else
        {
            SettingLow = 0;
            PlayerPrefs.SetInt("QualitySetting", SettingLow);
        }

        // Level 0 turns off camera post-processing and cuts emission on tagged particle systems to
        // a random range from a quarter to a half of the old maximum. For example, constantMax 40
        // becomes 10 to 20 particles per second.
        if (SettingLow == 0)
        {
            Camera.main.GetComponent<PostProcessingBehaviour>().enabled = false;

            ParticlesToSetQuality = GameObject.FindGameObjectsWithTag("ParticlesSetQuality");
            for (int i = 0; i < ParticlesToSetQuality.Length; i++)
            {
                myParticleSystem = ParticlesToSetQuality[i].GetComponent<ParticleSystem>();
                emissionModule = myParticleSystem.emission;

                emissionModule.rateOverTime = new ParticleSystem.MinMaxCurve(emissionModule.rateOverTime.constantMax / 4, emissionModule.rateOverTime.constantMax / 2);
            }
        }

        // Level 1 enables post-processing; any other value leaves the camera component as it is.
        if(SettingLow == 1)
        {
            Camera.main.GetComponent<PostProcessingBehaviour>().enabled = true;
        }


        asyncload = null;

        timer = 10;

        Volumes = Resources.FindObjectsOfTypeAll<GameObject>();

        OriginalVol = new float[Volumes.Length];

        // Volumes are recorded before they are zeroed, so OriginalVol holds the levels that Update
        // fades back to.
        for (int i = 0; i < Volumes.Length; i++)
        {
            if (Volumes[i].GetComponent<AudioSource>() != null)
            {
                OriginalVol[i] = Volumes[i].GetComponent<AudioSource>().volume;
            }
        }

        for (int i = 0; i < Volumes.Length; i++)
        {
            if (Volumes[i] != null)
            {
                if (Volumes[i].GetComponent<AudioSource>() != null)
                {
                    // Objects tagged NoAutomaticSound keep their volume; every other source starts
                    // silent and is faded in by Update.
                    if (Volumes[i].tag != "NoAutomaticSound")
                    {
                        Volumes[i].GetComponent<AudioSource>().volume = 0;
                    }
                }
            }
        }

        Memory = GameObject.Find("MemoryVideo");

        // The load coroutines leave timeScale at 0.2, so it is restored to 1 here.
        Time.timeScale = 1;
        LoadScene = false;

        CamPosition = Camera.main.transform.position;
        // The camera jumps to z = -10 and exposure to -10 so the scene opens dark. Update then
        // eases them toward CamPosition.z and 0; rising at 4 per second, exposure takes about 2.5
        // seconds.
        Camera.main.transform.position = new Vector3(Camera.main.transform.position.x, Camera.main.transform.position.y, -10);
        {
            var ColorGradingSetting = _thepostprocessingprofile.colorGrading.settings;
            ColorGradingSetting.basic.postExposure = -10;
            _thepostprocessingprofile.colorGrading.settings = ColorGradingSetting;

            var BloomSetting = _thepostprocessingprofile.bloom.settings;
            // Threshold 3 keeps bloom weak; Update lowers it toward 1.05 once exposure passes -1,
            // or keeps it near 3 in LastStage.
            BloomSetting.bloom.threshold = 3;
            _thepostprocessingprofile.bloom.settings = BloomSetting;

            if (SceneManager.GetActiveScene().buildIndex != 0)
            {
                // Stores the stage that ContinueGame will load; the menu at index 0 is never
                // stored.
                PlayerPrefs.SetInt("Stage", SceneManager.GetActiveScene().buildIndex);
            }

            if (SkelAnim != null)
            {
                SkelAnim.loop = false;
                SkelAnim.AnimationName = "Title";
                // Freezes the title animation. StartGame, ContinueGame and QuitGame act only while
                // its timeScale is not exactly 1, and the coroutines set it to 1.35.
                SkelAnim.timeScale = 0;
            }

            asyncload = null;
            // Both progress bars start empty; Update fills them only while the player is dead or a
            // load runs.
            CanvasLoading.transform.Find("PanelEmpty").GetComponent<Image>().fillAmount = 0;
            CanvasLoading.transform.Find("PanelFull").GetComponent<Image>().fillAmount = 0;

            Cursor.visible = false;
            Cursor.lockState = CursorLockMode.Locked;
        }
    }

    void Update()
    {
        // Unscaled time keeps the overlay fade at the same speed under the 0.2 timeScale that the
        // load coroutines set.
        if (Player.GetComponent<PlayerPlatformerController>().Death || asyncload != null)
        {
            CanvasLoading.transform.Find("PanelEmpty").GetComponent<Image>().fillAmount = 1;
            if (asyncload != null)
            {
                // With activation held back, Unity reports progress only up to 0.9, so adding 0.1
                // lets the bar reach 1.
                CanvasLoading.transform.Find("PanelFull").GetComponent<Image>().fillAmount = asyncload.progress + 0.1f;
            }
            CanvasLoading.transform.Find("PanelBlackPanel").GetComponent<Image>().color = Color.Lerp(CanvasLoading.transform.Find("PanelBlackPanel").GetComponent<Image>().color, BlackCanvasOriginal, Time.unscaledDeltaTime * 1.5f);
        }

        if (!Player.GetComponent<PlayerPlatformerController>().Death && asyncload == null)
        {
            CanvasLoading.transform.Find("PanelBlackPanel").GetComponent<Image>().color = Color.Lerp(CanvasLoading.transform.Find("PanelBlackPanel").GetComponent<Image>().color, FadedBlackCanvas, Time.unscaledDeltaTime * 1.5f);
        }


        timer -= Time.unscaledDeltaTime;

        {
            #region ControlCenterSetQuality
            // On the menu scene, left or right on the Horizontal axis picks quality 0 or 1 and
            // saves it; Start applies the value in the next scene.
            if (SceneManager.GetActiveScene().buildIndex == 0)
            {
                if (Input.GetAxis("Horizontal") < 0)
                {
                    SettingLow = 0;
                    PlayerPrefs.SetInt("QualitySetting", SettingLow);
                }
                if (Input.GetAxis("Horizontal") > 0)
                {
                    SettingLow = 1;
                    PlayerPrefs.SetInt("QualitySetting", SettingLow);
                }
            }
            #endregion
        }

        //DofDefaultValueBasedOnScenes
        // These settings are written every frame, so changes made to the profile elsewhere are
        // overridden here.
        if (SceneManager.GetActiveScene().buildIndex == 0)
        {
            var DOFMSetting = _thepostprocessingprofile.depthOfField.settings;
            DOFMSetting.focusDistance = 25;
            DOFMSetting.aperture = 0.2f;
            _thepostprocessingprofile.depthOfField.settings = DOFMSetting;
        }
        else
        {
            var DOFMSetting = _thepostprocessingprofile.depthOfField.settings;
            DOFMSetting.focusDistance = 25;
            DOFMSetting.aperture = 0.1f;
            _thepostprocessingprofile.depthOfField.settings = DOFMSetting;
        }

        //ZoomIn
        {
            if (Camera.main.transform.position.z != CamPosition.z)
            {
                // Exponential ease: each frame closes 2.4 times deltaTime of the remaining gap,
                // which is about 4% at 60 fps. The camera gets close to CamPosition.z but rarely
                // lands on it exactly.
                Camera.main.transform.position = Vector3.Lerp(Camera.main.transform.position, new Vector3(Camera.main.transform.position.x, Camera.main.transform.position.y, CamPosition.z), Time.deltaTime * 2.4f);
            }
        }


        if (LoadScene == false)
        {
            // The camera starts at -10, which passes this check at once, so exposure rises from
            // the first frame.
            if (Camera.main.transform.position.z > -11)
            {
                var ColorGradingSetting = _thepostprocessingprofile.colorGrading.settings;
                if (ColorGradingSetting.basic.postExposure < 0)
                {
                    ColorGradingSetting.basic.postExposure += Time.deltaTime * 4;
                }
                _thepostprocessingprofile.colorGrading.settings = ColorGradingSetting;
            }

            var BloomSetting = _thepostprocessingprofile.bloom.settings;
            // Bloom eases only after exposure passes -1, so it changes near the end of the
            // fade-in.
            if (_thepostprocessingprofile.colorGrading.settings.basic.postExposure > -1)
            {
                if (SceneManager.GetActiveScene().name != "LastStage")
                {
                    BloomSetting.bloom.threshold = Mathf.Lerp(BloomSetting.bloom.threshold, 1.05f, Time.deltaTime * 5);
                }

                else
                {
                    BloomSetting.bloom.threshold = Mathf.Lerp(BloomSetting.bloom.threshold, 3f, Time.deltaTime * 5);
                }

                _thepostprocessingprofile.bloom.settings = BloomSetting;
            }

        }


        #region ControlVolume
        // Volumes follow exposure while exposure is at or above 0 within the first 10 seconds.
        // Once the timer has run out and exposure is at -10 or below, MaintainVolume holds them at
        // their original levels. In any other state the flag keeps its last value.
        if (_thepostprocessingprofile.colorGrading.settings.basic.postExposure >= 0 && timer > 0)
        {
            MaintainVolume = false;
        }
        else if (_thepostprocessingprofile.colorGrading.settings.basic.postExposure <= -10 && timer <= 0)
        {

            MaintainVolume = true;
        }

        if (MaintainVolume == false)
        {
            // Negative exposure eases each volume toward 0 by 2 times the unscaled delta per
            // frame; at 0 or above it eases each volume back toward its OriginalVol entry.
            if (_thepostprocessingprofile.colorGrading.settings.basic.postExposure < 0)
            {
                for (int i = 0; i < Volumes.Length; i++)
                {
                    if (Volumes[i] != null)
                    {
                        if (Volumes[i].GetComponent<AudioSource>() != null)
                        {
                            if (Volumes[i].tag != "NoAutomaticSound")
                            {
                                Volumes[i].GetComponent<AudioSource>().volume = Mathf.Lerp(Volumes[i].GetComponent<AudioSource>().volume, 0, Time.unscaledDeltaTime * 2);
                            }
                        }
                    }
                }
            }
            else
            {
                for (int i = 0; i < Volumes.Length; i++)
                {
                    if (Volumes[i] != null)
                    {
                        if (Volumes[i].GetComponent<AudioSource>() != null)
                        {
                            if (Volumes[i].tag != "NoAutomaticSound")
                            {
                                Volumes[i].GetComponent<AudioSource>().volume = Mathf.Lerp(Volumes[i].GetComponent<AudioSource>().volume, OriginalVol[i], Time.unscaledDeltaTime * 2);
                            }
                        }
                    }
                }
            }
        }
        else
        {
            for (int i = 0; i < Volumes.Length; i++)
            {
                if (Volumes[i] != null)
                {
                    if (Volumes[i].GetComponent<AudioSource>() != null)
                    {
                        if (Volumes[i].tag != "NoAutomaticSound")
                        {
                            // While MaintainVolume is on, volumes jump straight back to
                            // OriginalVol, even during a load once exposure has reached -10.
                            Volumes[i].GetComponent<AudioSource>().volume = OriginalVol[i];
                        }
                    }
                }
            }
        }
        #endregion
    }

    void OnApplicationQuit()
    {
        // Spawn and FirstRun keys are cleared on quit only when no load is in progress.
        if (asyncload == null)
        {
            PlayerPrefs.DeleteKey("SpawnPosX");
            PlayerPrefs.DeleteKey("SpawnPosY");
            PlayerPrefs.DeleteKey("SpawnPosZ");
            PlayerPrefs.DeleteKey("FirstRun");
        }
    }

    /// <summary>
    /// Starts the title animation and, 4 seconds later, a load of the next build index. The main
    /// menu buttons are disabled even when the animation check fails.
    /// </summary>
    public void StartGame()
    {
        if (asyncload == null)
        {
            if (SkelAnim.timeScale != 1)
            {
                StartCoroutine(StartTheGame());
            }

            if (Menu != null)
            {
                Menu.GetComponent<MenuScript>().DisableAllMainMenuButtons();
            }
        }
    }

    /// <summary>
    /// Loads the index stored under Stage. With no stored key, GetInt returns 0, which loads the
    /// menu.
    /// </summary>
    public void ContinueGame()
    {
        if (asyncload == null)
        {
            if (SkelAnim.timeScale != 1)
            {
                LoadScene = true;
                StartCoroutine(ContinueSyncScene());

                if (BlackPanel != null)
                {
                    BlackPanel.SetTrigger("TurnBlack");
                }
            }

            if (Menu != null)
            {
                Menu.GetComponent<MenuScript>().DisableAllMainMenuButtons();
            }
        }
    }

    /// <summary>
    /// Loads scene 0 after saving the current stage, clearing the spawn keys and calling
    /// ClearMemoryPlayerPref on the MemoryVideo object.
    /// </summary>
    public void ExitGame()
    {
        if (asyncload == null)
        {
            LoadScene = true;
            StartCoroutine(ExitSyncScene());

            PlayerPrefs.DeleteKey("SpawnPosX");
            PlayerPrefs.DeleteKey("SpawnPosY");
            PlayerPrefs.DeleteKey("SpawnPosZ");

            // Saving the current index here lets Continue return to this stage; as in Start, the
            // menu (index 0) is never stored.
            if (SceneManager.GetActiveScene().buildIndex != 0)
            {
                PlayerPrefs.SetInt("Stage", SceneManager.GetActiveScene().buildIndex);
            }

            if (BlackPanel != null)
            {
                BlackPanel.SetTrigger("TurnBlack");
            }

            //Change Memory Back To default value

            if (Memory != null)
            {
                Memory.GetComponent<MemoryBehaviour>().ClearMemoryPlayerPref();
            }
        }
    }

    /// <summary>
    /// Unlike the other entry points it does not check asyncload; only the title animation's
    /// timeScale gates it.
    /// </summary>
    public void QuitGame()
    {
        if (SkelAnim.timeScale != 1)
        {
            PlayerPrefs.DeleteKey("SpawnPosX");
            PlayerPrefs.DeleteKey("SpawnPosY");
            PlayerPrefs.DeleteKey("SpawnPosZ");
            Application.Quit();
        }
    }

    /// <summary>
    /// When the Player touches this trigger, play moves on to the next build index. LoadScene
    /// blocks a second trigger before the coroutine has set asyncload.
    /// </summary>
    void OnTriggerEnter2D(Collider2D other)
    {
        if (asyncload == null && other.tag == "Player" && LoadScene == false)
        {
            LoadScene = true;

            PlayerPrefs.DeleteKey("SpawnPosX");
            PlayerPrefs.DeleteKey("SpawnPosY");
            PlayerPrefs.DeleteKey("SpawnPosZ");

            StartCoroutine(LoadSyncScene());
        }

    }

    /// <summary>
    /// Waits 4 scaled seconds for the title animation, then clears spawn, key and door-position
    /// prefs so none reach the next scene. It then darkens the panel and hands off to
    /// LoadSyncScene.
    /// </summary>
    IEnumerator StartTheGame()
    {
        //CameraZoomIn
        {
            if (SkelAnim != null)
            {
                SkelAnim.loop = false;
                SkelAnim.AnimationName = "Title";
                SkelAnim.timeScale = 1.35f;
            }

            yield return new WaitForSeconds(4f);
        }
        LoadScene = true;

        PlayerPrefs.DeleteKey("SpawnPosX");
        PlayerPrefs.DeleteKey("SpawnPosY");
        PlayerPrefs.DeleteKey("SpawnPosZ");
        PlayerPrefs.DeleteKey("Key1");
        PlayerPrefs.DeleteKey("Key2");
        PlayerPrefs.DeleteKey("Key3");

        PlayerPrefs.DeleteKey("PlayerSetPositionAtDoor");

        if (BlackPanel != null)
        {
            BlackPanel.SetTrigger("TurnBlack");
        }

        StartCoroutine(LoadSyncScene());
    }

    IEnumerator ContinueSyncScene()
    {
        if (SkelAnim != null)
        {
            SkelAnim.loop = false;
            SkelAnim.AnimationName = "Title";
            SkelAnim.timeScale = 1.35f;
        }

        // On the menu it waits 4 seconds for the title animation; in any other scene it waits one
        // frame.
        if (SceneManager.GetActiveScene().buildIndex == 0)
        {
            yield return new WaitForSeconds(4f);
        }
        else
        {
            yield return null;
        }

        {
            asyncload = SceneManager.LoadSceneAsync(PlayerPrefs.GetInt("Stage"));
            asyncload.allowSceneActivation = false;

            // Each frame, exposure drops by 4 per scaled second toward -10, and the bloom
            // threshold eases to 3 once exposure is below -1. Activation is allowed once progress
            // reaches 0.9, and after that isDone can become true.
            while (!asyncload.isDone)
            {
                Debug.Log("Loading = " + asyncload.progress);

                var ColorGradingSetting = _thepostprocessingprofile.colorGrading.settings;
                if (ColorGradingSetting.basic.postExposure > -10)
                {
                    ColorGradingSetting.basic.postExposure -= Time.deltaTime * 4;
                }
                _thepostprocessingprofile.colorGrading.settings = ColorGradingSetting;

                var BloomSetting = _thepostprocessingprofile.bloom.settings;
                if (ColorGradingSetting.basic.postExposure < -1)
                {
                    BloomSetting.bloom.threshold = Mathf.Lerp(BloomSetting.bloom.threshold, 3f, Time.deltaTime * 5);
                    _thepostprocessingprofile.bloom.settings = BloomSetting;
                }

                if (asyncload.progress >= 0.9f && !asyncload.allowSceneActivation)
                {
                    Debug.Log("Load Done");

                    asyncload.allowSceneActivation = true;
                }
                yield return null;

            }
        }
    }



    IEnumerator LoadSyncScene()
    {
        // The first yield lets the caller return before loading begins.
        yield return null;

        // Loads the next build index and wraps to 0 after the last one; for example, with 5
        // scenes, index 4 loads scene 0.
        if (SceneManager.GetActiveScene().buildIndex + 1 < SceneManager.sceneCountInBuildSettings)
        {
            asyncload = SceneManager.LoadSceneAsync(SceneManager.GetActiveScene().buildIndex + 1);
        }
        else
        {
            asyncload = SceneManager.LoadSceneAsync(0);
        }

        // Slows gameplay during the transition, which is why the fade below uses unscaled time;
        // Start in the next scene sets it back to 1.
        Time.timeScale = 0.2f;

        asyncload.allowSceneActivation = false;

        // The door sound plays only outside the menu, and only if an object named DoorSound
        // exists.
        if (SceneManager.GetActiveScene().buildIndex != 0)
        {
            if (GameObject.Find("DoorSound") != null)
            {
                GameObject.Find("DoorSound").GetComponent<AudioSource>().Play();
            }
        }

        while (!asyncload.isDone)
        {
            Debug.Log("Loading = " + asyncload.progress);

            var ColorGradingSetting = _thepostprocessingprofile.colorGrading.settings;
            if (ColorGradingSetting.basic.postExposure > -10)
            {
                ColorGradingSetting.basic.postExposure -= Time.unscaledDeltaTime * 4;
            }
            _thepostprocessingprofile.colorGrading.settings = ColorGradingSetting;

            var BloomSetting = _thepostprocessingprofile.bloom.settings;
            if (ColorGradingSetting.basic.postExposure < -1)
            {
                BloomSetting.bloom.threshold = Mathf.Lerp(BloomSetting.bloom.threshold, 3f, Time.unscaledDeltaTime * 5);
                _thepostprocessingprofile.bloom.settings = BloomSetting;
            }

            if (asyncload.progress >= 0.9f && !asyncload.allowSceneActivation)
            {
                Debug.Log("Load Done");

                asyncload.allowSceneActivation = true;
            }
            yield return null;

        }
    }

    /// <summary>
    /// Gated by LoadScene rather than asyncload. The coroutine stops at its first yield, so setting
    /// LoadScene after StartCoroutine still happens before any loading.
    /// </summary>
    public void SpecificScene(string StageName)
    {
        if (LoadScene == false)
        {
            StartCoroutine(LoadSyncSpecificScene(StageName));
            PlayerPrefs.DeleteKey("SpawnPosX");
            PlayerPrefs.DeleteKey("SpawnPosY");
            PlayerPrefs.DeleteKey("SpawnPosZ");
            LoadScene = true;
        }
    }

    /// <summary>
    /// Works like LoadSyncScene but loads a scene by name instead of the next build index.
    /// </summary>
    IEnumerator LoadSyncSpecificScene(string StageName)
    {
        yield return null;

        asyncload = SceneManager.LoadSceneAsync(StageName);

        Time.timeScale = 0.2f;

        asyncload.allowSceneActivation = false;

        if (SceneManager.GetActiveScene().buildIndex != 0)
        {
            if (GameObject.Find("DoorSound") != null)
            {
                GameObject.Find("DoorSound").GetComponent<AudioSource>().Play();
            }
        }

        while (!asyncload.isDone)
        {
            Debug.Log("Loading = " + asyncload.progress);

            var ColorGradingSetting = _thepostprocessingprofile.colorGrading.settings;
            if (ColorGradingSetting.basic.postExposure > -10)
            {
                ColorGradingSetting.basic.postExposure -= Time.unscaledDeltaTime * 4;
            }
            _thepostprocessingprofile.colorGrading.settings = ColorGradingSetting;

            var BloomSetting = _thepostprocessingprofile.bloom.settings;
            if (ColorGradingSetting.basic.postExposure < -1)
            {
                BloomSetting.bloom.threshold = Mathf.Lerp(BloomSetting.bloom.threshold, 3f, Time.unscaledDeltaTime * 5);
                _thepostprocessingprofile.bloom.settings = BloomSetting;
            }

            if (asyncload.progress >= 0.9f && !asyncload.allowSceneActivation)
            {
                Debug.Log("Load Done");

                asyncload.allowSceneActivation = true;
            }
            yield return null;

        }
    }

    public void ReloadScene()
    {
        if (asyncload == null)
        {
            LoadScene = true;
            StartCoroutine(ReloadSyncScene());

            Debug.Log("Reload Scene");
        }
    }

    /// <summary>
    /// Reloads the active build index. The fade uses scaled time, and timeScale is left unchanged.
    /// </summary>
    IEnumerator ReloadSyncScene()
    {
        yield return null;

        asyncload = SceneManager.LoadSceneAsync(SceneManager.GetActiveScene().buildIndex);

        asyncload.allowSceneActivation = false;

        while (!asyncload.isDone)
        {
            var ColorGradingSetting = _thepostprocessingprofile.colorGrading.settings;
            if (ColorGradingSetting.basic.postExposure > -10)
            {
                ColorGradingSetting.basic.postExposure -= Time.deltaTime * 4;
            }
            _thepostprocessingprofile.colorGrading.settings = ColorGradingSetting;

            var BloomSetting = _thepostprocessingprofile.bloom.settings;
            if (ColorGradingSetting.basic.postExposure < -1)
            {
                BloomSetting.bloom.threshold = Mathf.Lerp(BloomSetting.bloom.threshold, 3f, Time.deltaTime * 5);
                _thepostprocessingprofile.bloom.settings = BloomSetting;
            }

            if (asyncload.progress >= 0.9f && !asyncload.allowSceneActivation)
            {
                Debug.Log("Load Done");

                asyncload.allowSceneActivation = true;
            }
            yield return null;

        }
    }

    IEnumerator ExitSyncScene()
    {
        if (SkelAnim != null)
        {
            SkelAnim.loop = false;
            SkelAnim.AnimationName = "Title";
            SkelAnim.timeScale = 1.35f;
        }

        // On the menu it waits 4 seconds for the title animation; in any other scene it waits one
        // frame before loading scene 0.
        if (SceneManager.GetActiveScene().buildIndex == 0)
        {
            yield return new WaitForSeconds(4f);
        }
        else
        {
            yield return null;
        }

        asyncload = SceneManager.LoadSceneAsync(0);

        asyncload.allowSceneActivation = false;

        while (!asyncload.isDone)
        {
            var ColorGradingSetting = _thepostprocessingprofile.colorGrading.settings;
            if (ColorGradingSetting.basic.postExposure > -10)
            {
                ColorGradingSetting.basic.postExposure -= Time.deltaTime * 4;
            }
            _thepostprocessingprofile.colorGrading.settings = ColorGradingSetting;

            var BloomSetting = _thepostprocessingprofile.bloom.settings;
            if (ColorGradingSetting.basic.postExposure < -1)
            {
                BloomSetting.bloom.threshold = Mathf.Lerp(BloomSetting.bloom.threshold, 3f, Time.deltaTime * 5);
                _thepostprocessingprofile.bloom.settings = BloomSetting;
            }

            if (asyncload.progress >= 0.9f && !asyncload.allowSceneActivation)
            {
                Debug.Log("Load Done");

                asyncload.allowSceneActivation = true;

                // Objects tagged BackgroundSong are destroyed at the moment activation is allowed;
                // only this load path does that.
                foreach (GameObject BackgroundNoise in GameObject.FindGameObjectsWithTag("BackgroundSong"))
                {
                    Destroy(BackgroundNoise);
                }
            }
            yield return null;

        }
    }
}
