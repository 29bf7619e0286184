/*
 * Builds a scrolling credits list in Start, with one text mesh per category title, subcategory
 * line and detail line stacked downward under a generated child. OffsetY accumulates the list's
 * height as a negative number. Each frame the list drifts up at AutoSpeed, can be dragged with the
 * mouse, and keeps a fling speed that decays after release. Past the end it wraps back to
 * Position, and dragging below Position jumps to the end. The list is hidden while this object's x
 * scale is below 1.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[Serializable]
public class Credits : MonoBehaviour
{
	public float Width = 7;
	public float AutoSpeed = 2;
	public float CategoryTextScale = 1;
	public float DetailsTextScale = 1;
	public Vector3 Position = new Vector3(0,0,-20);
	public List<Details> Category = new List<Details>();
	/// <summary>
	/// After CreateCredits this holds the total list height as a value of zero or less.
	/// </summary>
	float OffsetY = 0;

	GameObject parent;
	Vector3 startPosition;
	Vector3 delta;
	float speed;
	Transform thisTransform;
	Transform parentTransform;

	void Start ()
	{
		parent = new GameObject();
		parentTransform = parent.transform;
		parentTransform.SetParent(transform);
		parentTransform.localScale = Vector3.one;
		parent.name = "Parent";
		parentTransform.localPosition = Position;
		CreateCredits();
		thisTransform = GetComponent<Transform>();
	}

	void OnEnable()
	{
		if(parent != null)
		{
			parentTransform.localPosition = Position;
		}
	}
	
	void Update ()
	{
		if (thisTransform.localScale.x < 1) 
		{
			parent.SetActive(false);
		} 
		else 
		{
			parent.SetActive(true);
		}
		ScrollCredits();
		if (Application.isEditor) 
		{
			Debug.DrawLine(thisTransform.position - new Vector3(Width, Width, 0), thisTransform.position - new Vector3(Width, -Width, 0), Color.green);
			Debug.DrawLine(thisTransform.position + new Vector3(Width, Width, 0), thisTransform.position + new Vector3(Width, -Width, 0), Color.green);
		}
	}

	void ScrollCredits ()
	{
		// x is forced to 0 and z to Position.z every frame, so only y ever moves.
		parentTransform.localPosition = new Vector3 (0, parentTransform.localPosition.y, Position.z);
		if (parentTransform.localPosition.y >= OffsetY) 
		{
			if (Input.GetMouseButtonDown (0)) {
				startPosition = Camera.main.ScreenToWorldPoint (Input.mousePosition);
			}
			if (Input.GetMouseButton (0)) {
				delta = Camera.main.ScreenToWorldPoint (Input.mousePosition) - startPosition;
				// speed is the last frame's drag distance per second; after release the list keeps
				// moving in the last drag direction while speed drops by 75 per second.
				speed = delta.magnitude / Time.deltaTime;
				parentTransform.localPosition += new Vector3 (0, delta.magnitude * delta.normalized.y, 0);
				startPosition = Camera.main.ScreenToWorldPoint (Input.mousePosition);
			} 
			else 
			{
				if (speed > 0) 
				{
					parentTransform.localPosition += new Vector3 (0, speed * delta.normalized.y * Time.deltaTime, 0);
					speed -= Time.deltaTime * 75f;
				}
				// Auto-scroll resumes once the fling has slowed below 1.
				if (speed < 1) 
				{
					parentTransform.localPosition += new Vector3 (0, AutoSpeed * Time.deltaTime, 0);
				}
			}
			// With Position.y 0 and OffsetY -10, the list resets to Position once y passes 10,
			// when every line has scrolled past; dragging below Position.y jumps to y 10.
			if (parentTransform.localPosition.y > Position.y * -1 + OffsetY * -1) 
			{
				parentTransform.localPosition = Position;
			}
			if (parentTransform.localPosition.y < Position.y) 
			{
				parentTransform.localPosition = new Vector3 (Position.x, Position.y * -1 + OffsetY * -1, Position.z);
			}
		}
	}

	void CreateCredits()
	{
		for (int i = 0; i < Category.Count; i++) 
		{	
			CreateCategory(i);
			if(!Category[i].InOneLine)
			{
				// A title takes 3 × CategoryTextScale of height unless InOneLine, which leaves the
				// next line on the title's row. Example with scales 1 and two details: title at 0,
				// details at -3 and -5, and OffsetY ends at -10.
				OffsetY -= 3 * CategoryTextScale;
			}
			if(Category[i].IsHaveSubCategory)
			{
				CreateSubCategory(i);
			}
			for (int j = 0; j < GetDetailsCount(i); j++) 
			{
				CreateDetails(i, j);
				OffsetY -= 2 * DetailsTextScale;
			}
			OffsetY -= 3 * CategoryTextScale;
		}
		Settings.SetLocale(Localization.GetCurrentLocale());
	}

	void CreateSubCategory(int CategoryIndex)
	{
		for (int i = 0; i < Category[CategoryIndex].subCategory.Count; i++) 
		{
			OffsetY -= 1 * DetailsTextScale;
			// Each subcategory name is placed left on a new row and its first detail goes right on
			// that same row; later details step down one row each.
			CreateTextMesh(Category[CategoryIndex].subCategory[i].CategoryName, OffsetY, Align.Left, TextType.Detail);
			for (int j = 0; j < Category[CategoryIndex].subCategory[i].details.Count; j++) 
			{
				CreateTextMesh(Category[CategoryIndex].subCategory[i].details[j], OffsetY, Align.Right, TextType.Detail);
				OffsetY -= 1 * DetailsTextScale;
			}
		}
	}

	void CreateDetails(int CategoryIndex, int DetailIndex)
	{
		CreateTextMesh(Category[CategoryIndex].details[DetailIndex], OffsetY, Category[CategoryIndex].DetailsAnchor, TextType.Detail);
	}

	void CreateCategory(int index)
	{
		CreateTextMesh(Category[index].CategoryName, OffsetY, Category[index].CategoryAnchor, TextType.Category);
	}

	void CreateTextMesh(string text, float offset, Align align, TextType type)
	{
		GameObject textMesh = new GameObject();
		tk2dTextMesh componentMesh = textMesh.AddComponent<tk2dTextMesh>();
		textMesh.transform.SetParent(parentTransform);
		textMesh.transform.localScale = Vector3.one;
		textMesh.transform.localPosition = new Vector3(0, offset, 0);
		// Non-centred lines are then shifted by Width, so left text starts at -Width and right
		// text ends at +Width, matching the green guides drawn in the editor.
		componentMesh.anchor = align == Align.Left ? TextAnchor.MiddleLeft : align == Align.Center ? TextAnchor.MiddleCenter : TextAnchor.MiddleRight;
		componentMesh.text = LocalizationText.GetText (text, text.ToUpper ());
		componentMesh.key = text;
		if (type == TextType.Category) 
		{
			componentMesh.scale = new Vector3 (CategoryTextScale, CategoryTextScale, CategoryTextScale);
		} 
		else 
		{
			componentMesh.scale = new Vector3(DetailsTextScale, DetailsTextScale, DetailsTextScale);
		}
		componentMesh.maxChars = 40;
		if (align != Align.Center) 
		{
			componentMesh.transform.localPosition += new Vector3(align == Align.Left ? - Width : Width, 0, 0);
		}
	}

	int GetDetailsCount(int CateroryIndex)
	{
		return Category[CateroryIndex].details.Count;
	}
}

[Serializable]
public class Details
{
	public string CategoryName;
	public Align CategoryAnchor = Align.Center;
	public bool IsHaveSubCategory = false;
	public List<SubCategory> subCategory = new List<SubCategory>();
	public List<string> details = new List<string>();
	public Align DetailsAnchor = Align.Center;
	public bool InOneLine = false;
}

[Serializable]
public class SubCategory
{
	public string CategoryName;
	public List<string> details = new List<string>();
}
