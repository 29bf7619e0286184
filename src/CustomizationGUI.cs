/*
 * Runs the character customization carousel. Male and female variants are laid out in pairs along
 * a pivot: custom n of the male sits at position 2n, the female at 2n+1, and currentIndex names
 * the one centered. Start loads the saved choice and the seen flags from PlayerPrefs, builds the
 * carousel, then centers the saved character. The arrow methods and SelectCharacterInGUI tween the
 * pivot to -currentIndex × offsetX, and SetupButton decides which of the buy, select and Apple TV
 * buttons show. Buy spends coins and unlocks through the static SetUnlocking, which other code can
 * call without the window.
 */
using UnityEngine;

public class CustomizationGUI : MonoBehaviour
{
    /// <summary>
    /// This is static, so GenerateCustomCharacters switches it for each copy it builds.
    /// </summary>
    public static CharactersName currentCharacter;
    public static CustomizationGUI Instance
    {
        get;
        private set;
    }
    public Transform CustomPivot;
    public CharacterParts parts_female, parts_male;
    public static CharacterParts currentParts;

    public float offsetX = 3f;
	private float currentPosX;
    public GameObject CustomCharacter_female;
    public GameObject CustomCharacter_male;
    private float targetPivotPositionX;

    [Header("Buttons")]
    public GameObject LeftButton;
    public GameObject RightButton;
    public GameObject buyButton;
    public GameObject selectButton;
    public GameObject appleTvButton;
    [HideInInspector]
    public SelectableCharacter selectableCharacter;
    /// <summary>
    /// Holds one flag per carousel position (23), saved under "UsedCharacters"; SelectCharacter
    /// marks the chosen entry.
    /// </summary>
    public static bool[] UsedCharacters;
    /// <summary>
    /// Carousel position of the centered character, also used as the child index under
    /// transform.GetChild(0).GetChild(2).
    /// </summary>
    int currentIndex = 0;


    /// <summary>
    /// Forwards the Apple TV press to whichever of the buy or select button is showing, with buy
    /// taking priority.
    /// </summary>
    public void ClickButtonForAppleTV()
    {
        if(buyButton.activeSelf)
        {
            buyButton.GetComponent<tk2dUIItem>().SimulateClick();
        }
        else
        {
            selectButton.GetComponent<tk2dUIItem>().SimulateClick();
        }
        }

    public void Start()
    {
        Instance = this;
        UsedCharacters = new bool[23];
        if (PlayerPrefs.HasKey("UsedCharacters"))
            UsedCharacters = PlayerPrefsSerializer.Load<bool[]>("UsedCharacters");
        // The first two positions, custom 0 of each gender, are always marked.
        UsedCharacters[0] = true;
        UsedCharacters[1] = true;
        // Without a saved type, the default is MusicBoy.
        currentCharacter = PlayerPrefs.HasKey("CharacterType") ? PlayerPrefsSerializer.Load<CharactersName>("CharacterType") : CharactersName.MusicBoy;
		currentParts = currentCharacter == CharactersName.FemaleCharacter ? parts_female : parts_male;

        GenerateCustomCharacters();

        SelectCharacterInGUI();
    }

    void SetUsedCharacter(int index)
    {
        UsedCharacters[index] = true;
        PlayerPrefsSerializer.Save("UsedCharacters", UsedCharacters);
    }

    void SelectCharacter()
    {
        if (selectableCharacter != null)
        {
            selectableCharacter.selectIcon.SetActive(false);
        }

        // Lookups by currentIndex expect the children under GetChild(0).GetChild(2) to be the
        // carousel copies in creation order.
        selectableCharacter = transform.GetChild(0).GetChild(2).GetChild(currentIndex).GetComponent<SelectableCharacter>();
        SetUsedCharacter(currentIndex);
        selectableCharacter.IsNew.SetActive(false);
        CharactersName type = selectableCharacter.type;
        PlayerPrefsSerializer.Save("CharacterType", type);
        // The child's name holds its custom number, set in GenerateCustomCharacters.
        PlayerPrefsSerializer.Save("Custom", int.Parse(transform.GetChild(0).GetChild(2).GetChild(currentIndex).gameObject.name));
        selectButton.SetActive(false);
        appleTvButton.SetActive(false);
        selectableCharacter.selectIcon.SetActive(true);
        Analytics.CharacterSelect(type + "_" + transform.GetChild(0).GetChild(2).GetChild(currentIndex).gameObject.name);
    }

    void SelectCharacterInGUI()
    {
        CharactersName selectedType = PlayerPrefsSerializer.Load<CharactersName>("CharacterType");
        int selectedCustom = PlayerPrefsSerializer.Load<int>("Custom");

        // Maps the saved pair back to a position. Custom 3 of the female gives 3 × 2 + 1 = 7, and
        // with offsetX 3 the pivot goes to x = -21.
        selectedCustom *= 2;
        if (selectedType == CharactersName.FemaleCharacter)
        {
            selectedCustom += 1;
        }

        currentIndex = selectedCustom;

        targetPivotPositionX = selectedCustom * -this.offsetX;

        iTween.MoveTo(CustomPivot.gameObject, iTween.Hash("x", targetPivotPositionX, "time", 0.4f, "islocal", true));

        SetSelectIcon();

        // Hides the right arrow on the last position, (male count + female count - 1), and the
        // left arrow on position 0.
        if (Mathf.Approximately(targetPivotPositionX, -this.offsetX * (parts_male.customs.Count + parts_female.customs.Count - 1)))
        {
            RightButton.SetActive(false);
        }
        else
        {
            RightButton.SetActive(true);
        }

        if (Mathf.Approximately(targetPivotPositionX, 0f))
        {
            LeftButton.SetActive(false);
        }
        else
        {
            LeftButton.SetActive(true);
        }
    }

    /// <summary>
    /// Alternates male and female prefabs, placing each one offsetX further right. customID rises
    /// after each female, so positions 0 and 1 get 0, positions 2 and 3 get 1, and so on; the name
    /// is set before the increment. The loop leaves currentCharacter and currentParts on the last
    /// copy's type, replacing the values Start loaded.
    /// </summary>
    public void GenerateCustomCharacters()
    {
        int customID = 0;
        GameObject customCharacter;
        bool isFemale = false;

        for (int i = 0; i < parts_female.customs.Count + parts_male.customs.Count; i++)
        {
            if (isFemale)
            {
                customCharacter = Instantiate(CustomCharacter_female, Vector3.zero, Quaternion.identity) as GameObject;
            }
            else
            {
                customCharacter = Instantiate(CustomCharacter_male, Vector3.zero, Quaternion.identity) as GameObject;
            }

            // currentCharacter and currentParts are set to this copy's type before SetCustom is
            // called on it.
            currentCharacter = isFemale ? CharactersName.FemaleCharacter : CharactersName.MusicBoy;
            currentParts = currentCharacter == CharactersName.FemaleCharacter ? parts_female : parts_male;

            isFemale = !isFemale;
            customCharacter.transform.SetParent(CustomPivot);
            customCharacter.transform.localScale = Vector3.one;
            customCharacter.transform.localPosition = new Vector3(currentPosX, 0f, -1f);
            currentPosX += offsetX;
            customCharacter.GetComponent<SelectableCharacter>().SetCustom(customID);
            customCharacter.name = customID.ToString();

            if (!isFemale)
            {
                if (i != 0)
                {
                    customID++;
                }
            }
        }
    }

    /// <summary>
    /// The price is read back from the number shown on the button's label. When coins fall short,
    /// the shop opens and the tvOS controller switches to the shop window, with or without ads
    /// depending on the platform.
    /// </summary>
    public void Buy(tk2dUIItem obj)
    {
        CharactersName currentType = transform.GetChild(0).GetChild(2).GetChild(currentIndex).GetComponent<SelectableCharacter>().type;
        int currentCustom = int.Parse(transform.GetChild(0).GetChild(2).GetChild(currentIndex).gameObject.name);

        int coins = int.Parse(obj.transform.GetChild(0).GetChild(0).GetComponent<tk2dTextMesh>().text);

        if (PlayerPrefsSerializer.Load<int>("Coins") >= coins)
        {
            // Coins are saved before unlocking; then the button states are refreshed and the new
            // character is selected.
            PlayerPrefsSerializer.Save("Coins", PlayerPrefsSerializer.Load<int>("Coins") - coins);
            GUIManager.instance.CoinsCouns_MainScreen.text = PlayerPrefsSerializer.Load<int>("Coins") + "";
            SetUnlocking(currentType, currentCustom);
            SetupButton();
            SelectCharacter();
        }
        else
        {
            GUIManager.instance.ShowShopWindow();
            if (GUIManager.IsMobilePlatform())
            {
                tvOSController.ChangeController(Shop.instance.window, GUIManager.instance.levels);
            }
            else
            {
                tvOSController.ChangeController(Shop.instance.window_wo_ads, GUIManager.instance.levels);
            }
        }
    }

    public bool CheckUnlocking(CharactersName name, int index)
    {
        return PlayerPrefsSerializer.Load<bool>(name + "_" + index);
    }

    /// <summary>
    /// Stores the unlock under "Type_custom" using the custom number. The carousel position (custom
    /// × 2, plus 1 for female) is used only for recoloring and analytics, and both are skipped when
    /// no window exists. Achievements are always rechecked at the end.
    /// </summary>
    public static void SetUnlocking(CharactersName name, int index)
    {
        int tmp_index = index;

        index *= 2;
        if (name == CharactersName.FemaleCharacter)
        {
            index += 1;
        }

        if (Instance != null)
        {
            var toChangeColor = Instance.transform.GetChild(0).GetChild(2).GetChild(index).gameObject;
            toChangeColor.transform.GetChild(0).GetComponent<tk2dSprite>().color = Color.white;
            SelectableCharacter tmp_character = toChangeColor.transform.GetComponent<SelectableCharacter>();
            tmp_character.RestoreColors();
        }

        PlayerPrefsSerializer.Save(name + "_" + tmp_index, true);
        if (Instance != null)
        {
            Analytics.CharacterUnlock(name + "_" + Instance.transform.GetChild(0).GetChild(2).GetChild(index).gameObject.name);
        }

        UnlockingCharacters.CheckAchievements();
    }

    public void CloseCustomizationWindow()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Marks the character at currentIndex as selected and refreshes the buttons.
    /// </summary>
    void SetSelectIcon()
    {
        selectableCharacter = transform.GetChild(0).GetChild(2).GetChild(currentIndex).GetComponent<SelectableCharacter>();
        selectableCharacter.selectIcon.SetActive(true);
        SetupButton();
    }

    /// <summary>
    /// Tints the buy button red when saved coins are below the shown price and white otherwise; it
    /// needs Instance to be set.
    /// </summary>
    public static void UpdateColorsOnBuyButton()
    {
        int price = int.Parse(Instance.buyButton.transform.GetChild(0).GetChild(0).GetComponent<tk2dTextMesh>().text);
        Instance.buyButton.GetComponent<tk2dSlicedSprite>().color = PlayerPrefsSerializer.Load<int>("Coins") >= price ?  Color.white : Color.red;
    }

    /// <summary>
    /// Positions 0 and 1 are free and never show the buy button. Other positions show buy with the
    /// unlock cost when locked, or select when unlocked. Select is hidden for the character already
    /// marked as selected.
    /// </summary>
    public void SetupButton()
    {
        
        GameObject tmp_child;
        tmp_child = transform.GetChild(0).GetChild(2).GetChild(currentIndex).gameObject;
        bool isSelect = tmp_child.GetComponent<SelectableCharacter>().selectIcon.activeSelf;
        if (currentIndex > 1)
        {
            CharactersName currentType = tmp_child.GetComponent<SelectableCharacter>().type;
            if (CheckUnlocking(currentType, int.Parse(tmp_child.name)))
			{
				buyButton.SetActive(false);

				if(isSelect)
				{
					selectButton.SetActive(false);
				}
				else
				{
					selectButton.SetActive(true);
				}
			}
			else
			{
				buyButton.SetActive(true);
                SelectableCharacter tmp_buyCharacter = transform.GetChild(0).GetChild(2).GetChild(currentIndex).transform.GetComponent<SelectableCharacter>();
				buyButton.transform.GetChild(0).GetChild(0).GetComponent<tk2dTextMesh>().text = tmp_buyCharacter.currentCharacterPart.unlockCost.ToString();
				selectButton.SetActive(false);
				
				int price = int.Parse(buyButton.transform.GetChild(0).GetChild(0).GetComponent<tk2dTextMesh>().text);
				if (PlayerPrefsSerializer.Load<int>("Coins") >= price)
				{
					buyButton.GetComponent<tk2dSlicedSprite>().color = Color.white;
				}
				else
				{
					buyButton.GetComponent<tk2dSlicedSprite>().color = Color.red;
				}
            }
        }
        else
        {
            buyButton.SetActive(false);
            if (isSelect)
            {
                selectButton.SetActive(false);
            }
            else
            {
                selectButton.SetActive(true);
            }
        }

        if(selectButton.activeSelf || buyButton.activeSelf)
        {
            //Means that all players can buy or get the character to start a game.
            appleTvButton.SetActive(true);
        }
        else
        {
            appleTvButton.SetActive(false);
        }
    }

    public void MoveToRight()
    {
        // Moves only while the next position stays within the last one, using a 0.4 s local tween
        // on x.
        if (targetPivotPositionX - this.offsetX >= -this.offsetX * (parts_male.customs.Count + parts_female.customs.Count - 1))
        {
            LeftButton.SetActive(true);
            targetPivotPositionX -= this.offsetX;
            currentIndex++;
            SetupButton();
            iTween.MoveTo(CustomPivot.gameObject, iTween.Hash("x", targetPivotPositionX, "time", 0.4f, "islocal", true));
            if (Mathf.Approximately(targetPivotPositionX, -this.offsetX * (parts_male.customs.Count + parts_female.customs.Count - 1)))
            {
                RightButton.SetActive(false);
            }
        }
    }

    public void MoveToLeft()
    {
        // Moves only while the pivot stays at or left of 0.
        if (targetPivotPositionX + this.offsetX <= 0)
        {
            RightButton.SetActive(true);
            targetPivotPositionX += this.offsetX;
            currentIndex--;
            SetupButton();
            iTween.MoveTo(CustomPivot.gameObject, iTween.Hash("x", targetPivotPositionX, "time", 0.4f, "islocal", true));
            if (Mathf.Approximately(targetPivotPositionX, 0f))
            {
                LeftButton.SetActive(false);
            }
        }
    }
}
