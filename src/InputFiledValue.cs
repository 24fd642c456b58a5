/*
 * Copies the attached InputField's text into one shared static field each time the field is
 * pressed.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class InputFiledValue: MonoBehaviour,IPointerDownHandler
{
	public static string currValue;

	public void OnPointerDown(PointerEventData eventData)
	{
		currValue = GetComponent<InputField>().text;
	}
}
