/*
 * Turns the listener's audio spectrum into an on/off grid of sprites, like a bar equalizer. Start
 * caches a 42×5 table of renderers from the children. Each frame, Update reads spectrum samples,
 * averages them into bands and lights the rows of each column up to that band's level. The
 * visibility callbacks set the flag that lets Update skip this work while the object is off
 * screen.
 */
using UnityEngine;

public class AudioProcessor : MonoBehaviour {

	public int BandCount = 16;
	public bool[,] bands = new bool[42, 6];
	public float[]      samples;

	public float sensibility = 8f;
	public float offset = 8f; 

    private MeshRenderer[,] Sprites;

	private float Scale;

    public bool enabled = true;

	// Use this for initialization
	void Start () {
		Sprites = new MeshRenderer[42, 5];

        for (int i = 0; i < transform.childCount; i++)   // a horizontal line.
        {
            for (int j = 0; j < 5; j++)  //iterate on all vertical groups for each horizontal line.
            {
                    Sprites[i, j] = transform.GetChild(i).GetChild(j).GetComponent<MeshRenderer>();
            }
        }
	}
		
    void OnBecameInvisible()
    {
        enabled = false;
    }

    void OnBecameVisible()
    {
        enabled = true;
    }

	// Update is called once per frame
	void Update () {
        if(!enabled)
        {
            return;
        }

			// Unity requires samples to be allocated beforehand with a power-of-two length between
			// 64 and 8192.
			AudioListener.GetSpectrumData (samples, 0, FFTWindow.Triangle);

			int k = 0;
        float soundPower = 0;
			for (int i = 0; i < samples.Length; i++)
			{
				Scale = Mathf.Clamp (samples [i] * (50 + i * i), 0f, 8f);
				// A band ends every samples.Length / BandCount samples. With 64 samples and 16
				// bands, boundaries fall at 4, 8, 12 and so on. At sample 8, index is 2 and Scale
				// becomes the summed values divided by 4, damped by exp(-sensibility * deltaTime).
				if (i == (k + samples.Length / BandCount)) {
					k = i;
					int index = Mathf.RoundToInt(i / (samples.Length / BandCount));
					float ex = Mathf.Exp(-sensibility * Time.deltaTime);
					Scale = soundPower / (samples.Length / BandCount) * ex;

				for (int j = 0; j < 6; j++)  //iterate on all vertical groups for each horizontal line.
                {
                    if (j <= Scale)
                    {
						bands[Mathf.Clamp(index, 0, 41), j] = true;
                    }
                    else
                    {
						bands[Mathf.Clamp(index, 0, 41), j] = false;
                    }
					// Row j of the band grid drives sprite row j - 1, clamped to 0, and sprites
					// named "empty" are left untouched.
					if(Sprites[Mathf.Clamp(index, 0, 40), j-1 > 0 ? j - 1 : 0].gameObject.name != "empty")
						Sprites[Mathf.Clamp(index, 0, 40), j-1 > 0 ? j - 1 : 0].enabled = bands[Mathf.Clamp(index, 0, 40), j];
                }
					soundPower = 0f;
				}
				else 
				{
                	soundPower += Scale;
				}
		}
	}
}
