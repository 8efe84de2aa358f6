/*
 * Toggles a disco mode in the scene. Turning it on swaps the baked lightmaps for three textures
 * loaded from Resources, switches the background clip, enables ten light objects and a laser, and
 * starts animator states. Turning it off reverses these and restores the lightmaps captured in
 * Start. The static discoState (0 off, 1 on) records the mode for Disco's toggle, and leaving the
 * game forces it off.
 */
using UnityEngine;
using UnityEngine.UI;

public class DiscoManager : MonoBehaviour
{
    /// <summary>
    /// Static, so the mode outlives this component and other classes can read it.
    /// </summary>
    public static int discoState = 0;

    public GameObject light1;
    public GameObject light2;
    public GameObject light3;
    public GameObject light4;
    public GameObject light5;
    public GameObject light6;
    public GameObject light7;
    public GameObject light8;
    public GameObject light9;
    public GameObject light10;

    public Animator discoAnim;
    public Animator discoAnimMasked;
    public GameObject laserAnim;

    public Animator leftReflectorAnim;
    public Animator rightReflectorAnim;

    public Button discoOnOffButton;
    public Sprite discoIconOn;
    public Sprite discoIconOff;

    public AudioSource backgroudMusic;
    public AudioClip discoMusic;
    public AudioClip regularMusic;

    /// <summary>
    /// One entry per disco lightmap texture. The array length must match the scene's lightmap
    /// indices.
    /// </summary>
    public LightmapData[] discoOn = new LightmapData[3];
    public LightmapData[] currentLighMap;

    private GameManager gManager;

    private void Start()
    {        
        gManager = GameManager.instance;

        // Saved before any swap so that DiscoOff can put back the scene's own lightmaps.
        currentLighMap = LightmapSettings.lightmaps;

        discoOn[0] = new LightmapData();
        discoOn[1] = new LightmapData();
        discoOn[2] = new LightmapData();

        InitLightmapsDiscoOn();

        // Subscribed in Start and removed in OnDestroy, so the handler stays registered while the
        // component is disabled.
        EventManager.onGameLeaved += EventManager_OnGameLeaved;
    }

    private void OnDestroy()
    {
        EventManager.onGameLeaved -= EventManager_OnGameLeaved;
    }

    void EventManager_OnGameLeaved()
    {
        DiscoOff();
        discoState = 0;
    }


    public void InitLightmapsDiscoOn()
    {   
        // The textures are assigned only as lightmapFar; other LightmapData fields stay at their
        // defaults.
        discoOn[0].lightmapFar = Resources.Load<Texture2D>("DISCOMAP/Lightmap-0_comp_light");
        discoOn[1].lightmapFar = Resources.Load<Texture2D>("DISCOMAP/Lightmap-1_comp_light");
        discoOn[2].lightmapFar = Resources.Load<Texture2D>("DISCOMAP/Lightmap-2_comp_light");
    }

    public void Disco()
    {
        if (discoState == 0)
        {
            DiscoOn();
            discoState = 1;
        }
        else
        {
            DiscoOff();
            discoState = 0;
        }
    }

    public void InitLightmapsDiscoOff()
    {
    }

    public void DiscoOn()
    {
        discoOnOffButton.image.sprite = discoIconOff;

        // The clip restarts from time 0. It plays only if the AudioSource is enabled, so a
        // disabled source keeps the new clip silently.
        backgroudMusic.clip = discoMusic;
        backgroudMusic.time = 0;

        if (backgroudMusic.enabled)
        {
            backgroudMusic.Play();
        }
        // Lightmaps
        LightmapSettings.lightmaps = discoOn;

        // Activate Lights
        light1.SetActive(true);
        light2.SetActive(true);
        light3.SetActive(true);
        light4.SetActive(true);
        light5.SetActive(true);
        light6.SetActive(true);
        light7.SetActive(true);
        light8.SetActive(true);
        light9.SetActive(true);
        light10.SetActive(true);

        laserAnim.SetActive(true);

        // Reset is cleared before the states play, so the animators stay in the disco states
        // rather than leaving them.
        discoAnim.SetBool("Reset", false);
        discoAnim.Play("DiscoLight03");

        discoAnimMasked.SetBool("Reset", false);
        discoAnimMasked.Play("DiscoLight03");

        leftReflectorAnim.SetBool("Reset", false);
        leftReflectorAnim.Play("DiscoLight04");

        rightReflectorAnim.SetBool("Reset", false);
        rightReflectorAnim.Play("DiscoLight04");

        // The scoreboard is hidden while disco runs.
        gManager.GetUIManager().panelScoreboard.GetComponent<Scoreboard>().HideScoreboard();
    }

    public void DiscoOff()
    {
        // Deactivate Lights
        light1.SetActive(false);
        light2.SetActive(false);
        light3.SetActive(false);
        light4.SetActive(false);
        light5.SetActive(false);
        light6.SetActive(false);
        light7.SetActive(false);
        light8.SetActive(false);
        light9.SetActive(false);
        light10.SetActive(false);

        laserAnim.SetActive(false);

        discoOnOffButton.image.sprite = discoIconOn;

        backgroudMusic.clip = regularMusic;
        backgroudMusic.time = 0;

        if (backgroudMusic.enabled)
        {
            backgroudMusic.Play();
        }      

        // Lightmaps
        LightmapSettings.lightmaps = currentLighMap;

        // Setting Reset on all four animators drives them out of the disco states; no state is
        // played directly.
        discoAnim.SetBool("Reset", true);
        discoAnimMasked.SetBool("Reset", true);
        leftReflectorAnim.SetBool("Reset", true);
        rightReflectorAnim.SetBool("Reset", true);
    }

    /// <summary>
    /// Leaves discoState unchanged, so a later Disco() toggle still decides by the old value.
    /// </summary>
    public void SetDiscoOn()
    {
        DiscoOn();
    }

    public void SetDiscoOff()
    {
        DiscoOff();
    }


    #region test section
    [ContextMenu("JORDAN DiscoOn MANAGER")]
    void DebugDiscoOn()
    {
        DiscoOn();
    }

    [ContextMenu("JORDAN DiscoOff MANAGER")]
    void DebugDiscoOff()
    {
        DiscoOff();
    }
    #endregion
}
