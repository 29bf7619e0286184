/*
 * Brightens the tile map material's alpha with each music beat.
 */
using UnityEngine;

public class TileMapLighing : MonoBehaviour
{
    public Material tileMapMaterial;

    void Start()
    {
        BeatDetector.OnBeat += BeatDetector_OnBeat;
    }

    void BeatDetector_OnBeat(float obj)
    {
        // Alpha is half the beat value, capped at 0.75: value 1 gives 0.5.
        tileMapMaterial.color = new Color(1, 1, 1, Mathf.Clamp(obj / 2, 0, 0.75f));
    }

    void OnDestroy()
    {
        BeatDetector.OnBeat -= BeatDetector_OnBeat;
    }
}
