using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Image fill is clamped to 0..1, so speed is in fills a second; the bar starts again when full.
/// </summary>
public class loadingtext : MonoBehaviour {
	private RectTransform rectComponent;
	private Image imageComp;
	public float speed=1;
	void Start () 
	{
		rectComponent=GetComponent<RectTransform>();
		imageComp=rectComponent.GetComponent<Image>();
		imageComp.fillAmount=0;
	}

	void Update () 
	{
		if(imageComp.fillAmount!=1)
		{
		imageComp.fillAmount+=Time.deltaTime*speed;
		}
		else
		{
			imageComp.fillAmount=0;
		}
}
}
