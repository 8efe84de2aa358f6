/*
 * Runs an in-game shop with four item categories (balls, pins, lanes, clubs), each with its own
 * browse position, ownership array, price table and UI slot. When the component is enabled, it
 * reads ownership flags, equipped items and browse positions from PlayerPrefs. It then redraws
 * every slot and applies the equipped items' textures to shared materials and texture atlases.
 * Arrow buttons wrap a browse position and start an animation, and the itemNChange methods redraw
 * one slot from that position. Pressing an item image buys or equips the browsed item against
 * GameManager's coin balance, then saves the choice and applies its texture.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class EquipmentManager : MonoBehaviour
{
    public Text ballText;
    public Text pinText;
    public Text laneText;
    public Text clubText;

    public Animator animator1;
    public Animator animator2;
    public Animator animator3;
    public Animator animator4;
 
    public Image ballImage;
    public Image pinImage;
    public Image laneImage;
    public Image clubImage;

    public GameObject ballImageCheck;
    public GameObject pinImageCheck;
    public GameObject laneImageCheck;
    public GameObject clubImageCheck;

    public GameObject ballImageCoin;
    public GameObject pinImageCoin;
    public GameObject laneImageCoin;
    public GameObject clubImageCoin;

    public Text ballPriceText;
    public Text pinPriceText;
    public Text lanePriceText;
    public Text clubPriceText;

    /// <summary>
    /// Prices are indexed by item position. Each table's length must match its ownership array and
    /// the wrap limits in the arrow handlers: 10 balls, 20 pins, 20 lanes and 36 clubs.
    /// </summary>
    private int[] ballPrices = { 20, 20, 20, 20, 20, 20, 20, 20, 20, 20 };
    private int[] pinPrices = { 10, 10, 10, 10, 10, 10, 10, 10, 10, 10, 10, 10, 10, 10, 10, 10, 10, 10, 10, 10 };
    private int[] lanePrices = { 30, 30, 30, 30, 30, 30, 30, 30, 30, 30, 30, 30, 30, 30, 30, 30, 30, 30, 30, 30 };
    private int[] clubPrices = { 40, 40, 40, 40, 40, 40, 40, 40, 40, 40, 40, 40, 40, 40, 40, 40, 40, 40, 40, 40, 40, 40, 40, 40, 40, 40, 40, 40, 40, 40, 40, 40, 40, 40, 40, 40 };
    
    /// <summary>
    /// Ownership flags: 1 means owned and 0 means not owned. They are filled from the PlayerPrefs
    /// keys "Ball0".."Ball9", "Pin0".."Pin19", "Lane0".."Lane19" and "Club0".."Club35".
    /// </summary>
    private int[] balls = new int[10];
    private int[] pins = new int[20];
    private int[] lanes = new int[20];
    private int[] clubs = new int[36];
    
    /// <summary>
    /// These browse positions are static, so every instance shares them. The arrow handlers keep
    /// each one in 0..length-1, and the positions index both the price and ownership arrays.
    /// </summary>
    public static int ballPos = 0;
    public static int pinPos = 0;
    public static int lanePos = 0;
    public static int clubPos = 0;


    private GameManager gManager;

    private void Start()
    {
        // GameManager must sit on the same GameObject. The Buy methods and SaveShopState
        // dereference gManager.
        gManager = this.GetComponent<GameManager>();
    }

    /// <summary>
    /// Indices of the equipped items. The texture setters are called with these values, never with
    /// the browse positions.
    /// </summary>
    public static int activeBall;
    public static int activePin;
    public static int activeLane;
    public static int activeClub;

    public Material currentBallMaterial;
    public Material currentPinMaterial;
    /// <summary>
    /// Scratch field that holds whichever atlas SetLaneTexture or SetClubTexture is editing. It is
    /// cleared again before those methods return.
    /// </summary>
    public Texture2D textureOrg;

    private void OnEnable()
    {
        // On first activation OnEnable runs before Start, so gManager can still be null here.
        // SetShopState works without it, because loading and redrawing never touch gManager.
        SetShopState();
    }

    public void SetShopState()
    {
        // Loading must come first, because the redraw reads the arrays and positions that the load
        // fills.
        LoadShopState();
        SetCurrentItemsInShop();
    }

	private void SetCurrentItemsInShop()
    {
        // Display names are 1-based. For example, ballPos 3 shows "4/10" and loads the sprite
        // "BallThumbs/4".
        ballPriceText.text = ballPrices[ballPos] + "";
        ballText.text = (ballPos + 1) + "/10";
        ballImage.sprite = Resources.Load<Sprite>("BallThumbs/" + (ballPos + 1));
        ballImage.SetAllDirty();
        // Applies the equipped ball's texture, not the texture of the ball being browsed.
        SetBallTexture(activeBall);

        // Three states are possible. Owned and equipped shows the check. Owned but not equipped
        // shows neither icon. Not owned shows the coin and price.
        if(balls[ballPos] == 1 && ballPos == activeBall)
        {
            ballImageCoin.SetActive(false);
            ballImageCheck.SetActive(true);
        }
        else if (balls[ballPos] == 1)
        {            
            ballImageCheck.SetActive(false);
            ballImageCoin.SetActive(false);
        }else
        {
            ballImageCheck.SetActive(false);
            ballImageCoin.SetActive(true);
        }

        pinPriceText.text = pinPrices[pinPos] + "";
        pinText.text = (pinPos + 1) + "/20";
        pinImage.sprite = Resources.Load<Sprite>("PinThumbs/" + (pinPos + 1));
        pinImage.SetAllDirty();
        SetPinTexture(activePin);

        if (pins[pinPos] == 1 && pinPos == activePin)
        {
            pinImageCoin.SetActive(false);
            pinImageCheck.SetActive(true);
        }
        else if (pins[pinPos] == 1)
        {
            pinImageCheck.SetActive(false);
            pinImageCoin.SetActive(false);
        }
        else
        {
            pinImageCheck.SetActive(false);
            pinImageCoin.SetActive(true);
        }

        lanePriceText.text = lanePrices[lanePos] + "";
        laneText.text = (lanePos + 1) + "/20";
        laneImage.sprite = Resources.Load<Sprite>("LaneThumbs/" + (lanePos + 1));
        laneImage.SetAllDirty();
        SetLaneTexture(activeLane);

        if (lanes[lanePos] == 1 && lanePos == activeLane)
        {
            laneImageCoin.SetActive(false);
            laneImageCheck.SetActive(true);
        }
        else if (lanes[lanePos] == 1)
        {
            laneImageCheck.SetActive(false);
            laneImageCoin.SetActive(false);
        }
        else
        {
            laneImageCheck.SetActive(false);
            laneImageCoin.SetActive(true);
        }

        clubPriceText.text = clubPrices[clubPos] + "";
        clubText.text = (clubPos + 1) + "/36";
        clubImage.sprite = Resources.Load<Sprite>("ClubThumbs/" + (clubPos + 1));
        clubImage.SetAllDirty();
        SetClubTexture(activeClub);

        if (clubs[clubPos] == 1 && clubPos == activeClub)
        {
            clubImageCoin.SetActive(false);
            clubImageCheck.SetActive(true);
        }
        else if (clubs[clubPos] == 1)
        {
            clubImageCheck.SetActive(false);
            clubImageCoin.SetActive(false);
        }
        else
        {
            clubImageCheck.SetActive(false);
            clubImageCoin.SetActive(true);
        }

        // Frees thumbnails and textures that no longer have any reference after the sprite swaps
        // above.
        Resources.UnloadUnusedAssets();

    }

    /// <summary>
    /// Type 0..3 selects ball, pin, lane or club, which is one lower than OnClicked's itemType
    /// numbering. Any other value saves nothing but still refreshes the coin display. Ownership
    /// flags are not written here; the Buy methods write them.
    /// </summary>
    public void SaveShopState(int type)
    {
        switch (type)
        {
            case 0:
                PlayerPrefs.SetInt("BallPos", ballPos);
                PlayerPrefs.SetInt("ActiveBall", activeBall);
                break;
            case 1:
                PlayerPrefs.SetInt("PinPos", pinPos);
                PlayerPrefs.SetInt("ActivePin", activePin);
                break;
            case 2:
                PlayerPrefs.SetInt("LanePos", lanePos);
                PlayerPrefs.SetInt("ActiveLane", activeLane);
                break;
            case 3:
                PlayerPrefs.SetInt("ClubPos", clubPos);
                PlayerPrefs.SetInt("ActiveClub", activeClub);
                break;
            default:
                break;
        }

       

        // Refreshes the coin display after a purchase may have changed gManager.coins.
        gManager.GetUIManager().UpdateUIValues(gManager.coins);
    }

    public void LoadShopState()
    {

        // GetInt returns 0 for a missing key, so on a first run every item reads as not owned.
        for (int i = 0; i < balls.Length; i++)
        {
            balls[i] = PlayerPrefs.GetInt("Ball" + i);
        }

        // The first item of each category is always treated as owned. A missing ActiveX key loads
        // as 0, so the default equipped item is owned.
        balls[0] = 1;

        for (int i = 0; i < pins.Length; i++)
        {
            pins[i] = PlayerPrefs.GetInt("Pin" + i);
        }

        pins[0] = 1;

        for (int i = 0; i < lanes.Length; i++)
        {
            lanes[i] = PlayerPrefs.GetInt("Lane" + i);
        }

        lanes[0] = 1;

        for (int i = 0; i < clubs.Length; i++)
        {
            clubs[i] = PlayerPrefs.GetInt("Club" + i);
        }

        clubs[0] = 1;

        activeBall = PlayerPrefs.GetInt("ActiveBall");
        activePin = PlayerPrefs.GetInt("ActivePin");
        activeLane = PlayerPrefs.GetInt("ActiveLane");
        activeClub = PlayerPrefs.GetInt("ActiveClub");
        // Positions are loaded without a range check. Saved values must already be in range,
        // because they index the arrays.
        ballPos = PlayerPrefs.GetInt("BallPos");
        pinPos = PlayerPrefs.GetInt("PinPos");
        lanePos = PlayerPrefs.GetInt("LanePos");
        clubPos = PlayerPrefs.GetInt("ClubPos");
    }

	
    /// <summary>
    /// Called with the browsed position. Example: with 25 coins and an unowned ball priced 20, the
    /// ball is bought, equipped, and the balance drops to 5. With 15 coins the shop's
    /// insufficient-coins path runs instead and nothing else changes.
    /// </summary>
    private void BuyBall(int ball)
    {
        
        // Buying requires both enough coins and the item not yet owned. An owned item goes to the
        // next branch whatever the balance.
        if(gManager.coins >= ballPrices[ball] && balls[ball] == 0)
        {
            // The ownership flag is saved immediately, separately from SaveShopState, which only
            // stores positions.
            PlayerPrefs.SetInt("Ball" + ball, 1);
            balls[ball] = 1;
            activeBall = ball;
            ballImageCheck.SetActive(true);
            ballImageCoin.SetActive(false);
            // SaveSettings on GameManager stores the reduced balance.
            gManager.coins -= ballPrices[ball];
            gManager.SaveSettings();
        }else if(balls[ball] == 1)
        {
            // Equipping an item that is already owned is free.
            ballImageCheck.SetActive(true);
            activeBall = ball;
        }else
        {
            // Returns early, so nothing is saved, no texture changes and no analytics event is
            // logged.
            gManager.GetUIManager().Shop(6);
            return;
        }


        // Saves position and equipped index, then applies the new texture, for both buying and
        // equipping.
        SaveShopState(0);
        SetBallTexture(activeBall);
        // The event name uses ballPos, which equals ball when called from OnClicked. For example,
        // ballPos 4 logs "BALL_4_BOUGHT". The event is also logged when an owned ball is only
        // equipped.
        gManager.GetFirebase().LogFirebaseEvent("BALL_" + ballPos + "_BOUGHT");
    }
    
    /// <summary>
    /// Same flow as BuyBall, using pin prices, Pin keys and save type 1.
    /// </summary>
    private void BuyPin(int pin)
    {
        if (gManager.coins >= pinPrices[pin] && pins[pin] == 0)
        {
            PlayerPrefs.SetInt("Pin" + pin, 1);
            pins[pin] = 1;
            activePin = pin;
            pinImageCheck.SetActive(true);
            pinImageCoin.SetActive(false);
            gManager.coins -= pinPrices[pin];
            gManager.SaveSettings();
        }
        else if (pins[pin] == 1)
        {
            pinImageCheck.SetActive(true);
            activePin = pin;
        }
        else
        {
            gManager.GetUIManager().Shop(6);
            return;
        }

        SaveShopState(1);
        SetPinTexture(activePin);
        gManager.GetFirebase().LogFirebaseEvent("PIN_" + pinPos + "_BOUGHT");
    }

    /// <summary>
    /// Same flow as BuyBall, using lane prices, Lane keys and save type 2. Its texture step
    /// rewrites two atlases.
    /// </summary>
    private void BuyLane(int lane)
    {
        if (gManager.coins >= lanePrices[lane] && lanes[lane] == 0)
        {
            PlayerPrefs.SetInt("Lane" + lane, 1);
            lanes[lane] = 1;
            activeLane = lane;
            laneImageCheck.SetActive(true);
            laneImageCoin.SetActive(false);
            gManager.coins -= lanePrices[lane];
            gManager.SaveSettings();
        }
        else if (lanes[lane] == 1)
        {
            laneImageCheck.SetActive(true);
            activeLane = lane;
        }
        else
        {
            gManager.GetUIManager().Shop(6);
            return;
        }

        SaveShopState(2);
        SetLaneTexture(activeLane);
        gManager.GetFirebase().LogFirebaseEvent("LANE_" + lanePos + "_BOUGHT");
    }

    /// <summary>
    /// Same flow as BuyBall, using club prices, Club keys and save type 3.
    /// </summary>
    private void BuyClub(int club)
    {
        if (gManager.coins >= clubPrices[club] && clubs[club] == 0)
        {
            PlayerPrefs.SetInt("Club" + club, 1);
            clubs[club] = 1;
            activeClub = club;
            clubImageCheck.SetActive(true);
            clubImageCoin.SetActive(false);
            gManager.coins -= clubPrices[club];
            gManager.SaveSettings();
        }
        else if (clubs[club] == 1)
        {
            clubImageCheck.SetActive(true);
            activeClub = club;
        }
        else
        {
            gManager.GetUIManager().Shop(6);
            return;
        }

        SaveShopState(3);
        SetClubTexture(activeClub);
        gManager.GetFirebase().LogFirebaseEvent("CLUB_" + clubPos + "_BOUGHT");
    }

    /// <summary>
    /// Moves left with wrap-around, so 0 becomes 9. Only the position and animation change here;
    /// the slot is not redrawn until item1Change runs.
    /// </summary>
    public void ButtonL1Clicked()
    {
        if (ballPos > 0)
        {
            ballPos--;
        }
        else
        {
            ballPos = 9;
        }

        animator1.Play("itemLeft1");
    }

    /// <summary>
    /// Moves right with wrap-around, so 9 becomes 0.
    /// </summary>
    public void ButtonR1Clicked()
    {
        if (ballPos < 9)
        {
            ballPos++;
        }
        else
        {
            ballPos = 0;
        }

        animator1.Play("itemRight1");
    }

    /// <summary>
    /// Redraws the ball slot from ballPos with the same three-state icon logic as
    /// SetCurrentItemsInShop. It does not touch the equipped texture.
    /// </summary>
    public void item1Change()
    {
        ballPriceText.text = ballPrices[ballPos] + "";
        ballText.text = (ballPos + 1) + "/10";
        ballImage.sprite = Resources.Load<Sprite>("BallThumbs/" + (ballPos + 1));
        ballImage.SetAllDirty();

        if (balls[ballPos] == 1 && ballPos == activeBall)
        {
            ballImageCoin.SetActive(false);
            ballImageCheck.SetActive(true);
        }
        else if (balls[ballPos] == 1)
        {
            ballImageCheck.SetActive(false);
            ballImageCoin.SetActive(false);
        }
        else
        {
            ballImageCheck.SetActive(false);
            ballImageCoin.SetActive(true);
        }

        Resources.UnloadUnusedAssets();
    }


    /// <summary>
    /// Pin positions wrap between 0 and 19.
    /// </summary>
    public void ButtonL2Clicked()
    {
        if (pinPos > 0)
        {
            pinPos--;
        }
        else
        {
            pinPos = 19;
        }

        animator2.Play("itemLeft2");
    }

    public void ButtonR2Clicked()
    {
        if (pinPos < 19)
        {
            pinPos++;
        }
        else
        {
            pinPos = 0;
        }
        animator2.Play("itemRight2");
    }

    /// <summary>
    /// Redraws only the pin slot from pinPos.
    /// </summary>
    public void item2Change()
    {
        pinPriceText.text = pinPrices[pinPos] + "";
        pinText.text = (pinPos + 1) + "/20";
        pinImage.sprite = Resources.Load<Sprite>("PinThumbs/" + (pinPos + 1));
        pinImage.SetAllDirty();

        if (pins[pinPos] == 1 && pinPos == activePin)
        {
            pinImageCoin.SetActive(false);
            pinImageCheck.SetActive(true);
        }
        else if (pins[pinPos] == 1)
        {
            pinImageCheck.SetActive(false);
            pinImageCoin.SetActive(false);
        }
        else
        {
            pinImageCheck.SetActive(false);
            pinImageCoin.SetActive(true);
        }

        Resources.UnloadUnusedAssets();
    }


    /// <summary>
    /// Lane positions wrap between 0 and 19.
    /// </summary>
    public void ButtonL3Clicked()
    {
        if (lanePos > 0)
        {
            lanePos--;
        }
        else
        {
            lanePos = 19;
        }

        animator3.Play("itemLeft3");
    }

    public void ButtonR3Clicked()
    {
        if (lanePos < 19)
        {
            lanePos++;
        }
        else
        {
            lanePos = 0;
        }
        animator3.Play("itemRight3");
    }

    /// <summary>
    /// Redraws only the lane slot from lanePos.
    /// </summary>
    public void item3Change()
    {
        lanePriceText.text = lanePrices[lanePos] + "";
        laneText.text = (lanePos + 1) + "/20";
        laneImage.sprite = Resources.Load<Sprite>("LaneThumbs/" + (lanePos + 1));
        laneImage.SetAllDirty();

        if (lanes[lanePos] == 1 && lanePos == activeLane)
        {
            laneImageCoin.SetActive(false);
            laneImageCheck.SetActive(true);
        }
        else if (lanes[lanePos] == 1)
        {
            laneImageCheck.SetActive(false);
            laneImageCoin.SetActive(false);
        }
        else
        {
            laneImageCheck.SetActive(false);
            laneImageCoin.SetActive(true);
        }

        Resources.UnloadUnusedAssets();
    }


    /// <summary>
    /// Club positions wrap between 0 and 35, so 0 becomes 35 here.
    /// </summary>
    public void ButtonL4Clicked()
    {
        if (clubPos > 0)
        {
            clubPos--;
        }
        else
        {
            clubPos = 35;
        }

        animator4.Play("itemLeft4");
    }

    public void ButtonR4Clicked()
    {
        if (clubPos < 35)
        {
            clubPos++;
        }
        else
        {
            clubPos = 0;
        }
        animator4.Play("itemRight4");
    }

    /// <summary>
    /// Redraws only the club slot from clubPos.
    /// </summary>
    public void item4Change()
    {
        clubPriceText.text = clubPrices[clubPos] + "";
        clubText.text = (clubPos + 1) + "/36";
        clubImage.sprite = Resources.Load<Sprite>("ClubThumbs/" + (clubPos + 1));
        clubImage.SetAllDirty();

        if (clubs[clubPos] == 1 && clubPos == activeClub)
        {
            clubImageCoin.SetActive(false);
            clubImageCheck.SetActive(true);
        }
        else if (clubs[clubPos] == 1)
        {
            clubImageCheck.SetActive(false);
            clubImageCoin.SetActive(false);
        }
        else
        {
            clubImageCheck.SetActive(false);
            clubImageCoin.SetActive(true);
        }

        Resources.UnloadUnusedAssets();
    }

    /// <summary>
    /// Dispatches by the pressed button's GameObject name, which must match exactly (Equals is
    /// case-sensitive). Any other name leaves itemType at 0, so nothing is bought.
    /// </summary>
    public void OnClicked(Button button)
    {
        int itemType = 0;
        string buttonName = button.name;
        Debug.Log(buttonName);
        if (buttonName.Equals("ImageBall"))
        {
            itemType = 1;
        }
        else if (buttonName.Equals("ImagePin"))
        {
            itemType = 2;
        }
        else if (buttonName.Equals("ImageLane"))
        {
            itemType = 3;
        }
        else if (buttonName.Equals("ImageClub"))
        {
            itemType = 4;
        }

        switch (itemType)
        {
            case 1:
                BuyBall(ballPos);
                break;
            case 2:
                BuyPin(pinPos);
                break;
            case 3:
                BuyLane(lanePos);
                break;
            case 4:
                BuyClub(clubPos);
                break;
            default:
                break;
        }

        Resources.UnloadUnusedAssets();
    }

    /**
     * Texture Settings
     */

    public void SetBallTexture(int index)
    {
        // Texture names are 1-based. Index 0 loads "BallTextures/1". The texture is written to the
        // shared material, so every object using that material changes.
        Texture2D texture = Resources.Load("BallTextures/" + (index + 1)) as Texture2D;
        currentBallMaterial.SetTexture(Shader.PropertyToID("_MainTex"), texture);
        Resources.UnloadUnusedAssets();
    }

    public void SetPinTexture(int index)
    {
        Texture2D texture = Resources.Load("PinTextures/" + (index + 1)) as Texture2D;
        currentPinMaterial.SetTexture(Shader.PropertyToID("_MainTex"), texture);
        Resources.UnloadUnusedAssets();
    }

    /// <summary>
    /// Copies three 512x256 strips from "LaneTextures/N/1".."3" into two loaded atlases, changing
    /// those assets in memory. Both GetPixels and SetPixels need textures that have read/write
    /// enabled.
    /// </summary>
    public void SetLaneTexture(int index)
    {
        textureOrg = Resources.Load("reflectiveFloor") as Texture2D;
        Texture2D texture1 = Resources.Load("LaneTextures/" + (index + 1) + "/1") as Texture2D;
        // Strips stack vertically at y 0, 256 and 512. For lane index 2, the folder
        // "LaneTextures/3" fills rows 0..767 of the floor texture.
        textureOrg.SetPixels(0, 0, 512, 256, texture1.GetPixels(0, 0, 512, 256));
        texture1 = Resources.Load("LaneTextures/" + (index + 1) + "/2") as Texture2D;
        textureOrg.SetPixels(0, 256, 512, 256, texture1.GetPixels(0, 0, 512, 256));
        texture1 = Resources.Load("LaneTextures/" + (index + 1) + "/3") as Texture2D;
        textureOrg.SetPixels(0, 512, 512, 256, texture1.GetPixels(0, 0, 512, 256));
        // Apply uploads the changed pixels to the GPU. Without it the change would not be drawn.
        textureOrg.Apply();
        texture1 = null;
        // Clearing the references lets UnloadUnusedAssets release the source strips.
        textureOrg = null;

        textureOrg = Resources.Load("wallAtlas") as Texture2D;
        Texture2D texture2 = Resources.Load("LaneTextures/" + (index + 1) + "/1") as Texture2D;
        // The same strips go into the wall atlas at x 1024, filling columns 1024..1535 and rows
        // 0..767.
        textureOrg.SetPixels(1024, 0, 512, 256, texture2.GetPixels(0, 0, 512, 256));
        texture2 = Resources.Load("LaneTextures/" + (index + 1) + "/2") as Texture2D;
        textureOrg.SetPixels(1024, 256, 512, 256, texture2.GetPixels(0, 0, 512, 256));
        texture2 = Resources.Load("LaneTextures/" + (index + 1) + "/3") as Texture2D;
        textureOrg.SetPixels(1024, 512, 512, 256, texture2.GetPixels(0, 0, 512, 256));
        textureOrg.Apply();
        texture2 = null;
        textureOrg = null;
        Resources.UnloadUnusedAssets();
    }

    public void SetClubTexture(int index)
    {
        // The club image fills columns 0..1023 and rows 0..511 of the wall atlas, so it does not
        // overlap the lane strips placed from x 1024.
        textureOrg = Resources.Load("wallAtlas") as Texture2D;
        Texture2D texture1 = Resources.Load("ClubTextures/" + (index + 1)) as Texture2D;
        textureOrg.SetPixels(0, 0, 1024, 512, texture1.GetPixels(0, 0, 1024, 512));
        textureOrg.Apply();
        textureOrg = null;
        Resources.UnloadUnusedAssets();
    }

}
