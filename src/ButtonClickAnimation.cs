/*
 * Plays an Animation clip, by default a scale bounce, each time the pointer clicks this object.
 * Clicks are ignored while a Button on the same object is not interactable.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ButtonClickAnimation : MonoBehaviour ,IPointerClickHandler
{
	public string ClipName = "UIBtn_Click_ScaleBounce";

	Button button;
	Animation clickAnimation;

	void Start() 
	{
		button = GetComponent<Button>();
	}

	public void OnPointerClick(PointerEventData eventData)
	{
		if(button != null && !button.interactable) //if button exist and disabled, then disable the animation handling
			return;
		
		// The Animation component is looked up on the first click and cached for later clicks.
		if(clickAnimation == null)
			clickAnimation = this.gameObject.GetComponent<Animation>();

		clickAnimation.Play(ClipName);
	}

	void Reset ()
	{

	}	
}
