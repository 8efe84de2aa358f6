/*
 * Loads flag sprites from Resources into forty Image slots each time the panel becomes active, and
 * releases them each time it is deactivated, so loading repeats on every showing. The same enable
 * and disable pair shows and hides the banner ad through GameManager.instance.GetAdMob(). OnEnable
 * writes to the Inspector-assigned Image fields directly. OnDisable instead finds the sprites to
 * release by walking child Buttons tagged Flag, so the two only stay in step if each flag image
 * belongs to such a button.
 */
using UnityEngine;
using UnityEngine.UI;

public class PanelFlagsUnloader : MonoBehaviour
{
    /// <summary>
    /// Flag image slots assigned in the Inspector. OnEnable writes to every one without a null
    /// check, so an empty slot throws NullReferenceException there.
    /// </summary>
    public Image flag1;
    public Image flag2;
    public Image flag3;
    public Image flag4;
    public Image flag5;
    public Image flag6;
    public Image flag7;
    public Image flag8;
    public Image flag9;
    public Image flag10;
    public Image flag11;
    public Image flag12;
    public Image flag13;
    public Image flag14;
    public Image flag15;
    public Image flag16;
    public Image flag17;
    public Image flag18;
    public Image flag19;
    public Image flag20;
    public Image flag21;
    public Image flag22;
    public Image flag23;
    public Image flag24;
    public Image flag25;
    public Image flag26;
    public Image flag27;
    public Image flag28;
    public Image flag29;
    public Image flag30;
    public Image flag31;
    public Image flag32;
    public Image flag33;
    public Image flag34;
    public Image flag35;
    public Image flag36;
    public Image flag37;
    public Image flag38;
    public Image flag39;
    public Image flag40;

    /// <summary>
    /// Resources.Load returns null when no sprite exists at a path, which leaves that image with no
    /// sprite rather than failing.
    /// </summary>
    private void OnEnable()
    {
        flag1.sprite = Resources.Load<Sprite>("Sprites/Flags/us");
        // SetAllDirty marks layout, vertices and material dirty, so the Image rebuilds with the
        // new sprite on the next canvas update.
        flag1.SetAllDirty();

        flag2.sprite = Resources.Load<Sprite>("Sprites/Flags/uk");
        flag2.SetAllDirty();

        flag3.sprite = Resources.Load<Sprite>("Sprites/Flags/bd");
        flag3.SetAllDirty();

        flag4.sprite = Resources.Load<Sprite>("Sprites/Flags/br");
        flag4.SetAllDirty();

        flag5.sprite = Resources.Load<Sprite>("Sprites/Flags/cn");
        flag5.SetAllDirty();

        flag6.sprite = Resources.Load<Sprite>("Sprites/Flags/cz");
        flag6.SetAllDirty();

        flag7.sprite = Resources.Load<Sprite>("Sprites/Flags/de");
        flag7.SetAllDirty();

        flag8.sprite = Resources.Load<Sprite>("Sprites/Flags/dk");
        flag8.SetAllDirty();

        flag9.sprite = Resources.Load<Sprite>("Sprites/Flags/es");
        flag9.SetAllDirty();

        flag10.sprite = Resources.Load<Sprite>("Sprites/Flags/fi");
        flag10.SetAllDirty();

        flag11.sprite = Resources.Load<Sprite>("Sprites/Flags/fr");
        flag11.SetAllDirty();


        flag12.sprite = Resources.Load<Sprite>("Sprites/Flags/gr");
        flag12.SetAllDirty();

        flag13.sprite = Resources.Load<Sprite>("Sprites/Flags/hi");
        flag13.SetAllDirty();

        flag14.sprite = Resources.Load<Sprite>("Sprites/Flags/hk");
        flag14.SetAllDirty();

        flag15.sprite = Resources.Load<Sprite>("Sprites/Flags/id");
        flag15.SetAllDirty();

        flag16.sprite = Resources.Load<Sprite>("Sprites/Flags/il");
        flag16.SetAllDirty();

        flag17.sprite = Resources.Load<Sprite>("Sprites/Flags/it");
        flag17.SetAllDirty();

        flag18.sprite = Resources.Load<Sprite>("Sprites/Flags/jp");
        flag18.SetAllDirty();

        flag19.sprite = Resources.Load<Sprite>("Sprites/Flags/jw");
        flag19.SetAllDirty();

        flag20.sprite = Resources.Load<Sprite>("Sprites/Flags/kr");
        flag20.SetAllDirty();

        flag21.sprite = Resources.Load<Sprite>("Sprites/Flags/mx");
        flag21.SetAllDirty();

        flag22.sprite = Resources.Load<Sprite>("Sprites/Flags/my");
        flag22.SetAllDirty();

        flag23.sprite = Resources.Load<Sprite>("Sprites/Flags/nl");
        flag23.SetAllDirty();

        flag24.sprite = Resources.Load<Sprite>("Sprites/Flags/no");
        flag24.SetAllDirty();

        flag25.sprite = Resources.Load<Sprite>("Sprites/Flags/ph");
        flag25.SetAllDirty();

        flag26.sprite = Resources.Load<Sprite>("Sprites/Flags/pl");
        flag26.SetAllDirty();

        flag27.sprite = Resources.Load<Sprite>("Sprites/Flags/pt");
        flag27.SetAllDirty();

        flag28.sprite = Resources.Load<Sprite>("Sprites/Flags/rs");
        flag28.SetAllDirty();

        flag29.sprite = Resources.Load<Sprite>("Sprites/Flags/ru");
        flag29.SetAllDirty();

        flag30.sprite = Resources.Load<Sprite>("Sprites/Flags/sa");
        flag30.SetAllDirty();

        flag31.sprite = Resources.Load<Sprite>("Sprites/Flags/se");
        flag31.SetAllDirty();

        flag32.sprite = Resources.Load<Sprite>("Sprites/Flags/th");
        flag32.SetAllDirty();

        flag33.sprite = Resources.Load<Sprite>("Sprites/Flags/tr");
        flag33.SetAllDirty();

        flag34.sprite = Resources.Load<Sprite>("Sprites/Flags/ua");
        flag34.SetAllDirty();

        flag35.sprite = Resources.Load<Sprite>("Sprites/Flags/ur");
        flag35.SetAllDirty();


        flag36.sprite = Resources.Load<Sprite>("Sprites/Flags/vn");
        flag36.SetAllDirty();


        // The last four slots all load the uk sprite, the same path flag2 uses.
        flag37.sprite = Resources.Load<Sprite>("Sprites/Flags/uk");
        flag37.SetAllDirty();
        flag38.sprite = Resources.Load<Sprite>("Sprites/Flags/uk");
        flag38.SetAllDirty();
        flag39.sprite = Resources.Load<Sprite>("Sprites/Flags/uk");
        flag39.SetAllDirty();
        flag40.sprite = Resources.Load<Sprite>("Sprites/Flags/uk");
        flag40.SetAllDirty();


        // The banner shown here is hidden again in OnDisable.
        GameManager.instance.GetAdMob().ShowBannerAd();

    }

    /// <summary>
    /// Releases each sprite shown by a child Button tagged Flag and clears the reference so the
    /// image no longer holds it. It then asks Unity to unload any assets that are no longer
    /// referenced.
    /// </summary>
    private void OnDisable()
    {
        Button[] allFlags = GetComponentsInChildren<Button>();
        for (int i = 0; i < allFlags.Length; i++)
        {
            if (allFlags[i].gameObject.tag.Equals("Flag"))
            {
                // After UnloadAsset, the next Resources.Load in OnEnable reads the sprite from
                // disk again; nulling the image's sprite keeps the Button from pointing at the
                // released asset.
                Resources.UnloadAsset(allFlags[i].image.sprite);
                allFlags[i].image.sprite = null;
            }
        }
        // UnloadUnusedAssets runs asynchronously and frees assets nothing references, including
        // what the nulled sprites leave behind.
        Resources.UnloadUnusedAssets();

        GameManager.instance.GetAdMob().HideBannerAd();
    }
    

}
