/*
 * Copies a value received through OnValueChange into the fill amount of the UISprite on the same
 * object.
 */
using UnityEngine;

public class OnMaskVauleChange:MonoBehaviour
{	
	private UISprite uimask;
	
	private void Awake()
	{
		uimask = GetComponent<UISprite>();
	}
	
	private void OnValueChange(float value)
	{
		uimask.fillAmount = value;
	}
}
