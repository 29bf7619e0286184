/*
 * Lets a gamepad or remote move a highlight across rows of tk2d UI items and activate them. Update
 * reads the Horizontal and Vertical axes and the direction buttons, moves currentItem within a row
 * while skipping inactive items, or moves currentLayer between rows. SelectItem enlarges the new
 * item and shrinks the old one. Submit or Jump presses the highlighted item and simulates a click
 * on release, and Cancel clicks BackButton. ChangeController disables the sender's controller and
 * enables the target's.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class tvOSController: MonoBehaviour
{
	public tk2dUIItem BackButton;
	public int defaultSelectedLayer;
    public int defaultSelectedItem;

	public int currentLayer;
    public int currentItem;

	/// <summary>
	/// Rows are indexed by currentLayer, and up moves to higher indices.
	/// </summary>
	public List <Row> Layers = new List <Row> ();

    float HorizontalAxis = 0;
    float VerticalAxis = 0;
    
    /// <summary>
    /// Latches set after a stick step so a held stick moves only once; they clear when the axis
    /// returns inside ±0.4.
    /// </summary>
    bool HorizontalForwardDirection = false;
    bool VerticalForwardDirection = false;

	/// <summary>
	/// Touch or a mouse click turns this off and any nonzero axis turns it back on; SelectItem
	/// enlarges the new item only while it is true.
	/// </summary>
	public bool enabledController = false;

	void Update ()
	{
		if (Input.touchCount > 0 || Input.GetMouseButtonDown (0)) {
			enabledController = false;
		}

		// These axis values are the previous frame's, since they are refreshed only further down.
		if (!HorizontalAxis.Equals (0) || !VerticalAxis.Equals (0)) {
			enabledController = true;
		}

		if (Input.GetButtonDown ("Submit")) {
			pressed = true;
		}

		// Input is read only while this object is within 30 units of the camera on x.
		if (Mathf.Abs (transform.position.x - Camera.main.transform.position.x) < 30f) {
			HorizontalAxis = Input.GetAxis ("Horizontal");
			VerticalAxis = Input.GetAxis ("Vertical");
		
			// Clears the latch once the axis magnitude drops below 0.4; for example 0.9 followed
			// by 0.3 re-arms the next right step.
			if (HorizontalForwardDirection && HorizontalAxis < 0.4f && HorizontalAxis >= 0 || HorizontalForwardDirection && HorizontalAxis > -0.4f && HorizontalAxis <= 0) {
				HorizontalForwardDirection = false;
			}
		
			if (VerticalForwardDirection && VerticalAxis < 0.4f && VerticalAxis >= 0 || VerticalForwardDirection && VerticalAxis > -0.4f && VerticalAxis <= 0) {
				VerticalForwardDirection = false;
			}
		
			//Дёргание для стиков
			HorizontalSwipe = Mathf.Abs (HorizontalAxis) > Mathf.Abs (VerticalAxis) && Mathf.Abs (HorizontalAxis) > 0.4f || (Input.GetButtonDown ("Right") || Input.GetButtonDown ("Left"));
			// Horizontal wins only when it dominates and exceeds 0.4, and its branch is tested
			// first, so a diagonal of 0.6 right and 0.5 up moves sideways.
			VerticalSwipe = Mathf.Abs (VerticalAxis) > 0.4f || (Input.GetButtonDown ("Up") || Input.GetButtonDown ("Down"));
		
			right = (HorizontalAxis > 0.4f && !HorizontalForwardDirection) || (Input.GetButtonDown ("Right") && Input.touchCount == 0);
			left = (HorizontalAxis < -0.4f && !HorizontalForwardDirection) || (Input.GetButtonDown ("Left") && Input.touchCount == 0);
			// Up and down are blocked at the last and first rows, which keeps the row indexing
			// below in range; keyboard buttons count only while there are no touches.
			up = ((VerticalAxis > 0.4f && !VerticalForwardDirection) || (Input.GetButtonDown ("Up") && Input.touchCount == 0)) && currentLayer + 1 < Layers.Count;
			down = ((VerticalAxis < -0.4f && !VerticalForwardDirection) || (Input.GetButtonDown ("Down") && Input.touchCount == 0)) && !(currentLayer - 1 < 0);
		
			//Дёргание
			if (HorizontalSwipe) {
				if (right) {
					HorizontalForwardDirection = true;
					// Kept so the old item can be shrunk, and restored if no active item lies
					// further along.
					int oldcurrentItem = currentItem;
				
					//Если следующая кнопка на следующем же уровне не активна,то выбрать следующую активную кнопку.
					if (currentItem + 1 < Layers [currentLayer].Items.Count) {
						if (Layers [currentLayer].Items [currentItem + 1].gameObject.activeSelf) {
							currentItem++;
						} else {
                            if(Layers[currentLayer].Items.Count > currentItem + 1)
                                currentItem ++;
							// Running off the row's end without an active item restores the old
							// index and returns from Update, skipping the press handling and the
							// oldScaleX update for this frame.
							while (!Layers [currentLayer].Items [currentItem].gameObject.activeSelf) {
                                if (Layers[currentLayer].Items.Count > currentItem + 1)
                                    currentItem++;
                                else
                                {
                                    currentItem = oldcurrentItem;
                                    return;
                                }
							}
                            Debug.Log ("СurrentItem:" + oldcurrentItem + "->" + currentItem);
						}
					}
				
					// SelectItem runs only if the index changed, but LaunchMetod runs on every
					// right step, even at the row's end.
					if(oldcurrentItem != currentItem)
					{
						Debug.Log("Старая кнопка: " + Layers [currentLayer].Items [oldcurrentItem] + " Новая кнопка: " + Layers[currentLayer].Items [currentItem]);
						SelectItem (Layers [currentLayer].Items [currentItem], Layers [currentLayer].Items [oldcurrentItem]);
					}

					LaunchMetod ();
				}
			
				// Mirrors the right step towards index 0, but here SelectItem and LaunchMetod run
				// only when a left neighbour exists.
				if (left) {
					HorizontalForwardDirection = true;
					int oldcurrentItem = currentItem;
				
					//Если следующая кнопка на следующем же уровне не активна,то выбрать следующую активную кнопку.
					if (currentItem - 1 >= 0) {
						if (Layers [currentLayer].Items [currentItem - 1].gameObject.activeSelf) {
							currentItem--;
						} else {
                            if (currentItem - 1 >= 0)
                                currentItem--;
                            while (!Layers [currentLayer].Items [currentItem].gameObject.activeSelf ) {
                                if (currentItem - 1 >= 0)
                                    currentItem --;
				                else
				                {
                                    currentItem = oldcurrentItem;
                                    return;
				                }
                            }
                            Debug.Log ("СurrentItem:" + oldcurrentItem + "->" + currentItem);
						}
					
						if(oldcurrentItem != currentItem)
						{
							Debug.Log("Старая кнопка: " + Layers [currentLayer].Items [oldcurrentItem] + " Новая кнопка: " + Layers[currentLayer].Items [currentItem]);
							SelectItem (Layers [currentLayer].Items [currentItem], Layers [currentLayer].Items [oldcurrentItem]);
						}

						LaunchMetod ();
					}
				}
			} else if (VerticalSwipe) {
				if (up) {
					VerticalForwardDirection = true;

					// Keeps the same column when the upper row is long enough, else jumps to that
					// row's defaultIndex; at column 3, moving into a row of 2 items lands on
					// defaultIndex.
					if (Layers [currentLayer + 1].Items.Count > currentItem) {
						SelectItem (Layers [currentLayer + 1].Items [currentItem], Layers [currentLayer].Items [currentItem]);
					} else {
						SelectItem (Layers [currentLayer + 1].Items [Layers [currentLayer + 1].defaultIndex], Layers [currentLayer].Items [currentItem]);
						currentItem = Layers [currentLayer + 1].defaultIndex;
					}

					currentLayer++;
					LaunchMetod ();
				}
			
				if (down) {
					VerticalForwardDirection = true;

					// Same column rule as moving up, applied to the lower row.
					if (Layers [currentLayer - 1].Items.Count > currentItem) {
						SelectItem (Layers [currentLayer - 1].Items [currentItem], Layers [currentLayer].Items [currentItem]);
					} else {

						SelectItem (Layers [currentLayer - 1].Items [Layers [currentLayer - 1].defaultIndex], Layers [currentLayer].Items [currentItem]);
						currentItem = Layers [currentLayer - 1].defaultIndex;
					}

					currentLayer--;
					LaunchMetod ();
				}
			}

			// Presses are handled only when the scale equals last frame's, so nothing fires while
			// this object is scaling, and the first frame after OnDisable is skipped.
			if (gameObject.transform.localScale.x == oldScaleX) {
				if (Input.GetButtonDown ("Submit") || Input.GetButtonUp ("Jump")) {
					// Only items with an enabled BoxCollider2D react; the press shows the button's
					// pressed state and sets pressed.
					if (Layers [currentLayer].Items [currentItem].GetComponent <BoxCollider2D> ().enabled) {
						if (Layers [currentLayer].Items [currentItem].GetComponent <tk2dButton> () != null) {
							Layers [currentLayer].Items [currentItem].GetComponent <tk2dButton> ().PressButton ();
						}

						pressed = true;
					}
				}

				if (pressed) {
					// The click is simulated on releasing Jump or Submit, which also clears
					// pressed.
					if (Input.GetButtonUp ("Jump") || Input.GetButtonUp ("Submit")) {
						if (Layers [currentLayer].Items [currentItem].GetComponent <BoxCollider2D> ().enabled) {
							if (Layers [currentLayer].Items [currentItem].GetComponent <tk2dButton> () != null) {
								Layers [currentLayer].Items [currentItem].GetComponent <tk2dButton> ().UnPressButton ();
							}

							Layers [currentLayer].Items [currentItem].SimulateClick ();
							pressed = false;
						}
					}
				}

                if (BackButton != null)
                {
                    // Cancel is ignored while BackButton has an iTween component attached.
                    if (Input.GetButtonDown("Cancel") && BackButton.GetComponent<iTween>() == null)
                    	BackButton.SimulateClick();
                }
			}
		}

		// Recorded every frame except those ended early by the row-end return above.
		oldScaleX = gameObject.transform.localScale.x;
	}

	void LaunchMetod ()
	{
		// Only an object named LevelSelect forwards focus changes, to the Levels component on the
		// SelectLevel object.
		if (gameObject.name == "LevelSelect") {
			GameObject.Find ("SelectLevel").GetComponent <Levels> ().FocusOnLevelIcon ();
		}
	}
    
	/// <summary>
	/// Scales the new item to 1.3 and the old to 1 over 0.4 seconds; an item named AppleTVButton
	/// stands for CustomizationGUI's buy and select buttons, which are scaled instead.
	/// </summary>
	void SelectItem (tk2dUIItem currentButton, tk2dUIItem oldButton = null)
	{
		if (enabledController) {
			if (currentButton.name == "AppleTVButton") {
				iTween.ScaleTo (CustomizationGUI.Instance.buyButton, new Vector3 (1.3f, 1.3f, 1.3f), .4f);
				iTween.ScaleTo (CustomizationGUI.Instance.selectButton, new Vector3 (1.3f, 1.3f, 1.3f), .4f);
			} else {
				iTween.ScaleTo (currentButton.gameObject, new Vector3 (1.3f, 1.3f, 1.3f), .4f);
			}
		}


		if (oldButton != null) {
			if (oldButton.name == "AppleTVButton") {
				iTween.ScaleTo (CustomizationGUI.Instance.buyButton, new Vector3 (1f, 1f, 1f), .4f);
				iTween.ScaleTo (CustomizationGUI.Instance.selectButton, new Vector3 (1f, 1f, 1f), .4f);
			} else if (oldButton != currentButton) {
				iTween.ScaleTo (oldButton.gameObject, new Vector3 (1f, 1f, 1f), .4f);
			}
		}
	}
    
    /// <summary>
    /// The sender's controller is disabled before the target's is enabled; sender may be null.
    /// </summary>
    public static void ChangeController (GameObject obj, GameObject sender = null)
    {
		if (sender != null) {
			sender.GetComponent <tvOSController> ().enabled = false;
		}

        obj.GetComponent <tvOSController> ().enabled = true;
		Debug.Log ("Controller", "Change controlling: " + (sender != null ? sender.name : "null") + " -> " + obj.name);
    }
    
    public static void DisableController (GameObject obj)
    {
        obj.GetComponent <tvOSController> ().enabled = false;
    }
    
    float oldScaleX = 0;

	bool pressed = false;

	void OnDisable ()
	{
        // MaxValue makes the scale check fail on the first frame after re-enabling.
        oldScaleX = float.MaxValue;
		pressed = false;
    }
	
	bool HorizontalSwipe = false;
	bool VerticalSwipe = false;

	bool right = false;
	bool left = false;
	bool up = false;
	bool down = false;

	void OnEnable ()
	{
		// A zero or out-of-range layer falls back to defaultSelectedLayer; item 0 or an
		// out-of-range item likewise takes defaultSelectedItem, or 0 if that is too large.
		if (currentLayer == 0 || currentLayer >= Layers.Count) {
			currentLayer = defaultSelectedLayer;
		}
		
		if (currentItem == 0 || currentItem >= Layers [currentLayer].Items.Count) {
			if (defaultSelectedItem >= Layers [currentLayer].Items.Count)
				currentItem = 0;
			else 
				currentItem = defaultSelectedItem;
		}
		

		// Every item is reset to scale 1 before the chosen one is highlighted.
		for (int i = 0; i < Layers.Count; i ++) {
			for (int j = 0; j < Layers [i].Items.Count; j ++) {
				Layers [i].Items [j].transform.localScale = new Vector3 (1f, 1f, 1f);
			}
		}
		
		SelectItem (Layers [currentLayer].Items [currentItem], null);
	}
}

[System.Serializable]
public class Row
{
	/// <summary>
	/// Column used when arriving from a row whose current column is past this row's end.
	/// </summary>
	public int defaultIndex;
	public List <tk2dUIItem> Items = new List<tk2dUIItem> ();
}
