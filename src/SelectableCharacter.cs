/*
 * Drives one character slot on the customization screen. SetCustom picks preset index from
 * CustomizationGUI.currentParts, colours the clothing sprites, and paints everything black while
 * that preset's hair part is locked. It then calls SetPart, which instantiates the hair prefab
 * under anchor. RestoreColors re-applies the preset colours and depends on the currentParts and
 * index stored by the last SetCustom call.
 */
using UnityEngine;
using System.Linq;

public class SelectableCharacter : MonoBehaviour
{
	public CharactersName                   type;
	public Transform                        anchor;
	public tk2dSprite                       shirtSprite;
	public tk2dSprite                       skirtSprite;
	public tk2dSprite                       TshirtSprite;
	[HideInInspector]
	public Color                            shirtColorOrig;  
	[HideInInspector]
	public Color                            TshirtColorOrig;                 
	[HideInInspector]
	public Color                            skirtColorOrig;	
	public tk2dSprite                       Boots;
	public GameObject                       selectIcon;		
	CharacterParts                          currentParts;
	int                                     index;	
    public GameObject                       IsNew;

	[HideInInspector]
	public CharacterPart                    currentCharacterPart;

	public void SetCustom (int index) 
	{	
		// currentParts is updated even when the index check below returns early.
		currentParts = CustomizationGUI.currentParts;

		if (index >= currentParts.customs.Count) 
		{			
			return;
		}

		currentCharacterPart = currentParts.GetCharacterPartByName (currentParts.customs[index].hair.ToString ());	

		if (!currentCharacterPart.IsUnlocked)
		{
			// The unlock flag is read from a key such as "FemaleCharacter_2"; a missing key loads
			// false, so the part stays locked.
			currentCharacterPart.IsUnlocked = PlayerPrefsSerializer.Load<bool> (type + "_" + index);
		}
        
        shirtSprite.color = currentParts.customs[index].shirtColor;
        skirtSprite.color = currentParts.customs[index].skirtColor;
		
		if (TshirtSprite != null) 
		{
			TshirtSprite.color = currentParts.customs[index].TshirtColor;
		}
        
        // The true colours are kept here before a locked preset is blackened below.
        shirtColorOrig = currentParts.customs[index].shirtColor;
        TshirtColorOrig = currentParts.customs[index].TshirtColor;
        skirtColorOrig = currentParts.customs[index].skirtColor;
		
		if (!currentCharacterPart.IsUnlocked)
		{			
			shirtSprite.color = Color.black;
			skirtSprite.color = Color.black;
			
			if (TshirtSprite != null) 
			{
				TshirtSprite.color = Color.black;
			}
			if (Boots != null) 
			{
				Boots.color = Color.black;
			}
			                        
			// The sprite on this object's first child is blackened too, so the locked preset shows
			// as a full silhouette.
			transform.GetChild(0).GetComponent<tk2dSprite>().color = Color.black;
		}
		
		else
		{	
			// UsedCharacters holds two entries per preset index: index 3 maps to slot 6, or to
			// slot 7 for FemaleCharacter, and other types use the even slot.
			int position = index * 2;	
						
			if (type == CharactersName.FemaleCharacter) 
			{
				position++;
			}
			
			// IsNew is switched on for an unlocked preset not yet marked used; nothing here
			// switches it off.
			if (!CustomizationGUI.UsedCharacters[position])
			{
				IsNew.SetActive(true);
			}
		}
		
		this.index = index;	
		// The preset's hair part is looked up again by name and passed to SetPart, which writes
		// into currentCharacterPart.
		SetPart (currentParts.GetCharacterPartByName (currentParts.customs[index].hair.ToString ()));		
	}

	public void RestoreColors ()
	{
		// Uses currentParts and index from the last SetCustom, so calling this before SetCustom
		// has nothing to read.
		shirtSprite.color = currentParts.customs[index].shirtColor;
        skirtSprite.color = currentParts.customs[index].skirtColor;
		
		if (TshirtSprite != null) 
		{
			TshirtSprite.color = currentParts.customs[index].TshirtColor;
		}
		
		if (Boots != null) 
		{
			Boots.color = Color.white;
		}
		
		// Every sprite under the anchor's first child is reset to white, which undoes the black
		// silhouette.
		tk2dSprite[] parts = anchor.GetChild(0).GetComponentsInChildren<tk2dSprite>();
		foreach (tk2dSprite part in parts) 
		{
			part.color = Color.white;			
		}		
	}

	public void SetPart (CharacterPart characterPart)
	{
		// A part with no prefab leaves the anchor unchanged.
		if (characterPart.part == null) 
		{			
			return;
		}
        // The clone is recorded on currentCharacterPart, not on the argument, so
        // currentCharacterPart must already be set by SetCustom.
        currentCharacterPart.part = Instantiate (characterPart.part, Vector3.zero, Quaternion.identity) as GameObject;
        currentCharacterPart.name = characterPart.name;
        currentCharacterPart.part.transform.SetParent (anchor);
        // Reset after parenting so the part sits at the anchor's origin at unit scale.
        currentCharacterPart.part.transform.localPosition = Vector3.zero;
        currentCharacterPart.part.transform.localScale = Vector3.one;
		
		// A locked part's sprites are all painted black to match the silhouette drawn by
		// SetCustom.
		if (!currentCharacterPart.IsUnlocked)
		{
			tk2dSprite[] dyes = currentCharacterPart.part.GetComponentsInChildren<tk2dSprite> ();
			foreach (tk2dSprite dye in dyes) 
			{
				dye.color = Color.black;
			}
		}
	}	
}
