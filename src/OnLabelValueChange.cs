/*
 * Shows a value received through OnValueChange on the UILabel of the same object. The cast
 * truncates toward zero, so 3.9 shows "3".
 */
using UnityEngine;

public class OnLabelValueChange:MonoBehaviour
{	
	private UILabel uilable;
	
	private void Awake()
	{
		uilable = GetComponent<UILabel>();
	}
	
	private void OnValueChange(float value)
	{
		uilable.text = (int)value+"";
	}
}
