/*
 * Sets up a Unity panel on Start. Draw and shape toggles get click handlers that call OnTogg with
 * their type and index. Door/window and structure toggles are passed with their array index to
 * FunctionInterFace creation calls. The close button hides the panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIHuxing : MonoBehaviour
{

	/// <summary>
	/// 绘制区
	/// </summary>
	public Toggle[] drawTogg;

	/// <summary>
	/// 图形
	/// </summary>
	public Toggle[] shapeDrawTogg;

	/// <summary>
	/// 结构
	/// </summary>
	public Toggle[] structureDrawTogg;

	/// <summary>
	/// 门窗
	/// </summary>
	public Toggle[] doorsAndwindowsTogg;


	/// <summary>
	/// 关闭
	/// </summary>
	public Button closeBtn;

	void Start()
	{
		Togg(drawTogg,HuXingType.draw);
		Togg(shapeDrawTogg,HuXingType.shapeDraw);
		closeBtn.onClick.AddListener(OnClose);

		for (int i = 0; i < doorsAndwindowsTogg.Length;i++)
		{
			FunctionInterFace.CreatDoorWindow(doorsAndwindowsTogg[i].gameObject,i);
		}

		for (int i = 0; i < structureDrawTogg.Length;i++)
		{
			FunctionInterFace.CreatJieGou(structureDrawTogg[i].gameObject,i);
		}
	}

	void OnClose()
	{
		gameObject.SetActive(false);
	}


	void Togg(Toggle[] toggs,HuXingType type)
	{
		for(int i = 0; i < toggs.Length; i++)
		{
			Toggle togg = toggs[i];

			// A per-iteration copy, so each lambda captures its own index rather than the shared
			// loop variable.
			int index = i;
			// Assigns onClick rather than adding to it, so this replaces any handler already set
			// on that object.
			UIEventTriggerListener.Get(togg.gameObject).onClick = (GameObject a) =>
			{
				OnTogg(togg, type,index);
			};
		}

	}



	void OnTogg(Toggle togg, HuXingType type,int index)
	{
		// Acts only when the toggle is on after the click. Only the draw type reaches a call;
		// shape toggles fall to default and do nothing.
		if (togg.isOn)
		{
			switch (type)
			{
				case HuXingType.draw:
					Message_Deal.OnDrawHouseHold();
					break;
				default:
					break;
			}
		}
	}


}
