/*
 * Sizes a UI Image area to a quarter of its parent's rect and pins it to a chosen corner, and
 * shows or hides that Image when it wakes. ApplyPreset reads the parent RectTransform, sets the
 * area to half the parent's width and height, then collapses both anchors onto one corner and
 * offsets the area by half its size so it sits flush inside that corner.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class ETCArea : MonoBehaviour {

		/// <summary>
		/// Choose has no case in ApplyPreset, so passing it leaves the transform unchanged.
		/// </summary>
		public enum AreaPreset  {Choose,TopLeft,TopRight,BottomLeft,BottomRight}

		public bool show=true;	// Enabled or Disabled Graphic


	   	/// <summary>
	   	/// Needs an Image on the same GameObject; without one, GetComponent returns null and this
	   	/// line throws.
	   	/// </summary>
	   	public void Awake()
	   	{ GetComponent<Image>().enabled = show; }

	    public void ApplyPreset(AreaPreset preset)
	   	{
        // Needs a parent with a RectTransform; its rect width and height drive every size and
        // offset below.
        RectTransform canvasRect = transform.parent.GetComponent<RectTransform>();//画布

        switch (preset)
			{
			case AreaPreset.TopRight:
					this.rectTransform().anchoredPosition = new Vector2(canvasRect.rect.width / 4  , canvasRect.rect.height / 4 );
				  	// SetSizeWithCurrentAnchors sizes the rect against the anchors in place at
				  	// this point, before they are moved to the corner.
				  	this.rectTransform().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, canvasRect.rect.width / 2);
				  	this.rectTransform().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, canvasRect.rect.height / 2 );

					// Both anchors at (1,1) collapse onto the parent's top-right corner, so
					// anchoredPosition becomes an offset from that corner.
					this.rectTransform().anchorMin = new Vector2 (1,1);
					this.rectTransform().anchorMax = new Vector2 (1,1);
					// Example: a 800x600 parent gives a 400x300 area; with a point anchor
					// sizeDelta equals that size, so the offset is (-200,-150) and the area fills
					// the top-right quarter.
					this.rectTransform().anchoredPosition = new Vector2 (-this.rectTransform().sizeDelta.x/2,-this.rectTransform().sizeDelta.y/2);
			break;

			case AreaPreset.TopLeft:
					this.rectTransform().anchoredPosition = new Vector2(-canvasRect.rect.width / 4  , canvasRect.rect.height / 4 );
				  	this.rectTransform().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, canvasRect.rect.width / 2);
				  	this.rectTransform().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, canvasRect.rect.height / 2 );

					this.rectTransform().anchorMin = new Vector2 (0,1);
					this.rectTransform().anchorMax = new Vector2 (0,1);
					// Signs mirror the top-right case: a left anchor needs a positive x offset to
					// push the center inside the parent.
					this.rectTransform().anchoredPosition = new Vector2 (this.rectTransform().sizeDelta.x/2,-this.rectTransform().sizeDelta.y/2);
			
				break;

			case AreaPreset.BottomRight:
					this.rectTransform().anchoredPosition = new Vector2(canvasRect.rect.width / 4  , -canvasRect.rect.height / 4 );
				  	this.rectTransform().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, canvasRect.rect.width / 2);
				  	this.rectTransform().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, canvasRect.rect.height / 2 );

					this.rectTransform().anchorMin = new Vector2 (1,0);
					this.rectTransform().anchorMax = new Vector2 (1,0);
					this.rectTransform().anchoredPosition = new Vector2 (-this.rectTransform().sizeDelta.x/2,this.rectTransform().sizeDelta.y/2);
			
				break;

			case AreaPreset.BottomLeft:
					this.rectTransform().anchoredPosition = new Vector2(-canvasRect.rect.width / 4  , -canvasRect.rect.height / 4 );
				  	this.rectTransform().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, canvasRect.rect.width / 2);
				  	this.rectTransform().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, canvasRect.rect.height / 2 );

					this.rectTransform().anchorMin = new Vector2 (0,0);
					this.rectTransform().anchorMax = new Vector2 (0,0);
					this.rectTransform().anchoredPosition = new Vector2 (this.rectTransform().sizeDelta.x/2,this.rectTransform().sizeDelta.y/2);
			
				break;
			}


		}

}
