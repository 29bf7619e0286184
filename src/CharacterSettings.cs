/*
 * Loads the saved character type and colour preset. It recolours the chosen material's texture
 * from the preset and attaches the preset's hair prefab and hair effect under an anchor.
 * CharacterParts holds one character type's part prefabs and colour presets and finds parts by
 * name. The source texture is kept and put back on disable, so the material stays recoloured only
 * while this component is enabled. ChangeCharacterColors with the customization flag first
 * switches type, parts and material from CustomizationGUI.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

[Serializable]
public class CharacterParts : MonoBehaviour
{
	public List<CharacterPart> parts = new List<CharacterPart>();
	public List<CustomCharacter> customs = new List<CustomCharacter>();
	/// <summary>
	/// Returned for any unmatched name, so callers can read part and fx without a null check; every
	/// miss returns this same object.
	/// </summary>
	CharacterPart nullPart = new CharacterPart();
	public CharacterPart GetCharacterPartByName(string name)
	{
		foreach (CharacterPart part in parts) 
		{
			if(part.name == name)
			{
				return part;
			}
		}
		if (name != "None") 
		{
			Debug.LogError("CharacterSettings", "Character part " + name + " not found");
		}
		return nullPart;
	}
}

[Serializable]
public class CustomCharacter
{
	/// <summary>
	/// These five colours fill output slots 0 to 4 in ChangeCharacterColors; hair is turned into
	/// the part name to attach.
	/// </summary>
	public Color shirtColor = new Color();
	public Color shirtShadowColor = new Color();
	public Color skirtColor = new Color();
	public Color skirtShadowColor = new Color();
	public Color TshirtColor = new Color();
	public Hairs hair = new Hairs();
}

public class CharacterSettings : MonoBehaviour
{
	public CharactersName characterName;
	public GameObject jetPackObj;
	private tk2dSpriteAnimator animator;
	public CharacterParts characterPartsFemale;
	public CharacterParts characterPartsMale;
	private CharacterParts currentCharacterParts;
	public CharacterPart currentCharacterPart;
	public Transform anchor;
	[Header("Repaint")]
	public Material materialFemale;
	public Material materialMale;
	Material currentMaterial;
	public TileMapColors characterColors;
	Texture2D texture;
	int currentIndex = 0;
	public static CharacterSettings Instance {get; private set;}
	public GameObject fx;
	bool awake = false;
	public void Awake()
	{
		awake = true;
		CharacterSettings.Instance = this;
		this.animator = GetComponent<tk2dSpriteAnimator>();
		// Without a saved type the default is MusicBoy, which uses the male parts and material,
		// since only FemaleCharacter selects the female set.
		if(PlayerPrefs.HasKey("CharacterType"))
		{
			this.characterName = PlayerPrefsSerializer.Load<CharactersName>("CharacterType");
		}
		else
		{
			this.characterName = CharactersName.MusicBoy;
		}
		if(this.characterName == CharactersName.FemaleCharacter)
		{
			currentMaterial = this.materialFemale;
			this.currentCharacterParts = this.characterPartsFemale;
		}
		else
		{
			currentMaterial = this.materialMale;
			this.currentCharacterParts = this.characterPartsMale;
		}
		if(currentMaterial != null)
		{
			// The unmodified source texture; recolouring reads from it and OnDisable puts it back
			// on the material.
			texture = currentMaterial.GetTexture("_MainTex") as Texture2D;
		}

		// The saved preset index, or 0, also sets currentIndex, which the hair lookup below relies
		// on.
		if(PlayerPrefs.HasKey("Custom"))
			this.ChangeCharacterColors(PlayerPrefsSerializer.Load<int>("Custom"));
		else this.ChangeCharacterColors(0);
		// The hair effect is instantiated once in Awake from the hair of the selected colour
		// preset and starts hidden; a hair without an effect, such as None, has none.
		CharacterPart part = this.currentCharacterParts.GetCharacterPartByName (this.currentCharacterParts.customs[currentIndex].hair.ToString ());
		if (part.fx == null)
			return;
		fx = GameObject.Instantiate(part.fx);
		fx.transform.SetParent(anchor);
		// The effect sits 0.3 in front of the anchor on z at unit scale.
		fx.transform.localPosition = new Vector3(0, 0, 0.3f);
		fx.transform.localScale = Vector3.one;
		DisableFX();
	}
	public static void EnableFX()
	{
		if (Instance.fx != null)
			Instance.fx.SetActive(true);
	}
	public static void DisableFX()
	{
		if (Instance.fx != null)
			Instance.fx.SetActive(false);
	}
	void OnEnable()
	{
		// awake stays true from Awake until the first OnDisable, so the enable right after Awake
		// skips recolouring. Later re-enables recolour again with the last preset, because
		// disabling restored the source texture.
		if (!Instance.awake) 
		{
			this.ChangeCharacterColors(currentIndex);
		}
	}
	public void ChangeCharacterColors(int index, bool customizationGUI = false)
	{
		currentIndex = index;
		if (customizationGUI) 
		{
			currentCharacterParts = CustomizationGUI.currentParts; 
			this.characterName = CustomizationGUI.currentCharacter;
			// Called directly to put the source texture back on the old material before the
			// material is switched.
			this.OnDisable();
			if(this.characterName == CharactersName.FemaleCharacter)
				currentMaterial = this.materialFemale;
			else
				currentMaterial = this.materialMale;
			texture = currentMaterial.GetTexture("_MainTex") as Texture2D;
			SetAnimation("Idle");
		}
		// Recolouring and the hair change need at least four output slots; with exactly four the
		// T-shirt colour is skipped, and with fewer nothing changes.
		if(this.characterColors.OUT_colors.Length > 3)
		{	
			this.characterColors.OUT_colors[0] = currentCharacterParts.customs[index].shirtColor;
			this.characterColors.OUT_colors[1] = currentCharacterParts.customs[index].shirtShadowColor;
			this.characterColors.OUT_colors[2] = currentCharacterParts.customs[index].skirtColor;
			this.characterColors.OUT_colors[3] = currentCharacterParts.customs[index].skirtShadowColor;
			if(this.characterColors.OUT_colors.Length > 4)
			{
				this.characterColors.OUT_colors[4] = currentCharacterParts.customs[index].TshirtColor;
			}
			// The source texture, not the material's current one, is handed to ChangeTextureColor,
			// and its result becomes the material's texture.
			this.currentMaterial.SetTexture("_MainTex", ChangeColors.ChangeTextureColor(texture, this.characterColors));
			SetPart(currentCharacterParts.GetCharacterPartByName(currentCharacterParts.customs[index].hair.ToString()));
		}
	}

	void OnDisable()
	{
		awake = false;
		if (this.currentMaterial != null) 
		{
			this.currentMaterial.SetTexture("_MainTex", this.texture);
		}
	}

	public static void SetAnimation(string ClipName)
	{
		// The clip is the character type name, a slash and the clip, so MusicBoy with Idle plays
		// "MusicBoy/Idle".
		StringBuilder str = new StringBuilder(Instance.characterName.ToString());
		str.Append("/");
		str.Append(ClipName);
		Instance.animator.Play(str.ToString());
	}
	public static void PauseAnimation(bool pause)
	{
		if (pause) 
		{
			Instance.animator.Pause();
		} 
		else 
		{
			Instance.animator.Resume();
		}
	}
	public static void JetPack(bool Active)
	{
		if (Active) 
		{
			SetAnimation ("JetPack");	
		}
		Instance.jetPackObj.SetActive(Active);
	}

	public void SetPart(CharacterPart characterPart)
	{
		// Only one part is attached at a time: the previous instance is destroyed first. A part
		// without a prefab still removes the old one and leaves none attached.
		if (currentCharacterPart.part != null) 
		{
			Destroy (currentCharacterPart.part);
		}
		if (characterPart.part == null) 
		{
			return;
		}
		currentCharacterPart.part = Instantiate (characterPart.part, Vector3.zero, Quaternion.identity) as GameObject;
		currentCharacterPart.name = characterPart.name;
		currentCharacterPart.part.transform.SetParent (this.anchor);
		currentCharacterPart.part.transform.localPosition = Vector3.zero;
		currentCharacterPart.part.transform.localScale = Vector3.one;
	}
}
