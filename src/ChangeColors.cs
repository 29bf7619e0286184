/*
 * Palette-swaps two textures: each listed IN color becomes the OUT color at the same position, and
 * the recolored copy is set as a material's _MainTex. Start does this once in play mode, and
 * Update rebuilds the copies while a preview flag is on. OnDisable puts the source textures back
 * on both materials.
 */
using UnityEngine;

/// <summary>
/// Paired color lists, where IN_colors[k] maps to OUT_colors[k].
/// </summary>
[System.Serializable]
public class TileMapColors
{
	public Color[] IN_colors;

	public Color[] OUT_colors;
}

[System.Serializable]
[ExecuteInEditMode]
public class ChangeColors : MonoBehaviour 
{
	[Header("Materials")]
	public Material tileMapMaterial;
	public Material backgroundMaterial;

	[Header("Textures")]
	public Texture2D tileMapTexture;
	public Texture2D backgroundTexture;

	[Header("Preview")]
	public bool EditorPreviewTilemap;
	public bool EditorPreviewBackground;

	[Header("Enabler")]
	public bool changeTilemapColor = true;
	public bool changeBackgroundColor = true;

	[Header("Colors")]
	public TileMapColors tileMapColors = new TileMapColors();
	public TileMapColors backgroundColors = new TileMapColors();

	void Start () 
	{
		// ExecuteInEditMode also runs Start in the editor, so this check leaves editor recoloring
		// to the preview flags.
		if(Application.isPlaying)
		{
			if(changeTilemapColor && tileMapColors.IN_colors.Length > 0)
			{
				tileMapMaterial.SetTexture("_MainTex", ChangeTextureColor(tileMapTexture, tileMapColors));
			}

			if(changeBackgroundColor && backgroundColors.IN_colors.Length > 0)
			{
				backgroundMaterial.SetTexture("_MainTex", ChangeTextureColor(backgroundTexture, backgroundColors));
			}
		}
	}

	void OnDisable()
	{
		tileMapMaterial.SetTexture("_MainTex", tileMapTexture);
		backgroundMaterial.SetTexture("_MainTex", backgroundTexture);
	}

	void Update()
	{
		// While a preview flag is on, a new texture is built every frame and the previous copy is
		// destroyed.
		if(EditorPreviewTilemap && tileMapColors.IN_colors.Length > 0)
		{
			if(tileMapMaterial.GetTexture("_MainTex") != tileMapTexture)
				DestroyImmediate(tileMapMaterial.GetTexture("_MainTex"));
			tileMapMaterial.SetTexture("_MainTex", ChangeTextureColor(tileMapTexture, tileMapColors));
		}

		if(EditorPreviewBackground && backgroundColors.IN_colors.Length > 0)
		{
			if(backgroundMaterial.GetTexture("_MainTex") != backgroundTexture)
				DestroyImmediate(backgroundMaterial.GetTexture("_MainTex"));
			backgroundMaterial.SetTexture("_MainTex", ChangeTextureColor(backgroundTexture, backgroundColors));
		}
	}

    /// <summary>
    /// Builds a new point-filtered, clamped texture of the same size, copying it pixel by pixel;
    /// GetPixel needs the source texture to be readable. For example, IN {red, blue} with OUT
    /// {green} turns red into green and leaves blue as it is, because OUT has no entry at index 1.
    /// </summary>
    public static Texture2D ChangeTextureColor(Texture2D copiedTexture, TileMapColors colors)
    {
		Texture2D changedTexture = new Texture2D(copiedTexture.width, copiedTexture.height);
		changedTexture.filterMode = FilterMode.Point;
		changedTexture.wrapMode = TextureWrapMode.Clamp;

		for (int i = 0; i < changedTexture.width; i++)
		{
			for (int j = 0; j < changedTexture.height; j++)
			{
				Color tmp = copiedTexture.GetPixel(i, j);

				//if alpha is zero we don't need to check IN_colors
				if(Mathf.Approximately(tmp.a, 0f))
				{
					changedTexture.SetPixel(i, j, tmp);
					continue;
				}

			  	bool coloWasChanged = false;
				for (int k = 0; k < colors.IN_colors.Length; k++)
		   		{
					// The first matching IN entry wins, so later duplicates are never used.
					if (tmp == colors.IN_colors[k])
			   		{
				   		//Do not add our color if OUT_COLOR is not exist
						if(colors.OUT_colors.Length > k)
						{
							coloWasChanged = true;
							changedTexture.SetPixel(i, j, colors.OUT_colors[k]);
						}

						break;
					}
		   		}

				//set color as texture color if IN_colors is not colors.
				if(!coloWasChanged)
				{ 
					changedTexture.SetPixel(i, j, tmp);
				}
			}
		}

		// Apply uploads the SetPixel changes to the GPU.
		changedTexture.Apply();

        return changedTexture;
    }
}
