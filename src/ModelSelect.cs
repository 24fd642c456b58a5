/*
 * Selects and deselects scene objects: the chosen object is outlined, a property panel opens with
 * its measured size, and a product tool panel slides in or out. SelcecOBJ turns off the previous
 * object's outline and stores the new object in the shared static lastEelecObj. It then runs
 * PropertyUI, activates the tool handles and calls UIToolplane. PropertyUI stores the size and
 * scale at selection in static fields, and OnYZAttributeArg later combines them with lastEelecObj
 * to turn edited panel values back into scale, height and rotation. UnSelect closes the panels and
 * clears the tools only while the last object still has an outline.
 */
using System.Collections.Generic;
using DG.Tweening;
using GameTool;
using script;
using script.common;
using script.Net;
using script.OfflineImages.utils;
using ScriptCommon.misc;
using script.common.system;
using script.widget;
using UnityEngine;
using UnityEngine.UI;
using UTIL;
using script.resource;

public class ModelSelect
{
	public enum ModelType
	{
		doorWindow = 0,
		floor = 1,
		roof = 2,
		cubeFace = 3
	}

	/// <summary>
	/// Keeps the last selection even after UnSelect, so the next selection can switch its outline
	/// off.
	/// </summary>
	public static GameObject lastEelecObj;

	/// <summary>
	/// Size in thousandths of a unit, 1000 per world unit, taken at selection; initScale below is
	/// the local scale at the same moment, and OnYZAttributeArg scales relative to both.
	/// </summary>
	private static Vector3 initSize = Vector3.one;

	private static Vector3 initScale = Vector3.one;

	private static MessageInterface<MessageDef.OnYZAttribute>.MessageHandle ws;

	private static MessageInterface<MessageDef.OnYZAttribute>.MessageHandle wt;

	/// <summary>
	/// While this delegate returns true, SelcecOBJ leaves the selection unchanged.
	/// </summary>
	public static DelegateFunc.FllowMouse fllowMouse = DowningMoveCtr.IsFollowing;

	/// <summary>
	/// Seconds for each tool panel slide; CloseUI waits the same time, so the panel is hidden only
	/// after it has slid away.
	/// </summary>
	private static readonly float delayTime = 0.3f;

	public static void SelcecOBJ(GameObject curSelecObj, ModelType type)
	{
		if (fllowMouse())
		{
			return;
		}
		// The previous outline is switched off before lastEelecObj is overwritten, because
		// afterwards it can no longer be reached.
		if (lastEelecObj && lastEelecObj.GetComponent<OpenGLOutLine>())
		{
			lastEelecObj.GetComponent<OpenGLOutLine>().enabled = false;
			OverrideModelToolPlaneController.sType = OverrideModelToolPlaneController.ToolSelect.None;
		}
		lastEelecObj = curSelecObj;
		// The outline component is added once per object and only re-enabled on later selections.
		if (!curSelecObj.GetComponent<OpenGLOutLine>())
		{
			OpenGLOutLine openGLOutLine = curSelecObj.AddComponent<OpenGLOutLine>();
			openGLOutLine.MGLType = StrokeMgr.GLType.STROKE;
			openGLOutLine.CabinetType = StrokeMgr.CabinetType.HOME_DESIGN;
		}
		else
		{
			curSelecObj.GetComponent<OpenGLOutLine>().enabled = true;
		}
		PropertyUI(curSelecObj);
		// Move handles are shown only for non door or window types that have no TuoDongQiangMian
		// and are not on the roof layer; a roof in top view gets the drag-point stroke instead.
		if (type != ModelType.doorWindow && !curSelecObj.GetComponent<TuoDongQiangMian>() && curSelecObj.layer != LayerMask.NameToLayer("Jiaju_roof"))
		{
			curSelecObj.GetComponent<OpenGLOutLine>().MGLType = StrokeMgr.GLType.STROKE;
			GameToolCtr.ActiveTool(curSelecObj.transform);
		}
		else if (curSelecObj.layer == LayerMask.NameToLayer("Jiaju_roof") && EnumList.mType == EnumList.ViewType.Top)
		{
			curSelecObj.GetComponent<OpenGLOutLine>().MGLType = StrokeMgr.GLType.STROKE_RAY_INPUT_DRAGPOINT;
		}
		UIToolplane(curSelecObj);
		script.OverrideModelToolPlaneController.GetSelectObj(curSelecObj);
	}

	public static void UnSelect()
	{
		// Does nothing when nothing was selected or the last object has no outline.
		if (lastEelecObj && lastEelecObj.GetComponent<OpenGLOutLine>())
		{
			CommInter.OnCloseWindow(PanelName.UIEditorWall, true);
			CommInter.OnCloseWindow(PanelName.UIProduct, true);
			lastEelecObj.GetComponent<OpenGLOutLine>().enabled = false;
			OverrideModelToolPlaneController.sType = OverrideModelToolPlaneController.ToolSelect.None;
			GameToolCtr.ActiveTool(null);
			UIToolplane(null);
			OverrideModelToolPlaneController.SetNull();
			MBaseEvent.Instane.mVisibleCtr(MEventType.EngineType.NONE, false);
		}
	}

	private static void PropertyUI(GameObject selectObj)
	{
		// Only objects tagged "model" open the property panel.
		if (!selectObj.CompareTag("model"))
		{
			return;
		}
		if (!selectObj.GetComponent<ComebinMesheDemo>())
		{
			selectObj.AddComponent<ComebinMesheDemo>();
		}
		initSize = GetSize(selectObj.transform);
		initScale = selectObj.transform.localScale;
		// With a measured size of 1200 x 600 x 800 (x, y, z), the width range is 600 to 2400, the
		// depth range 400 to 1200 and the height range 300 to 900. A position y of 0.75 is sent as
		// offground 750, capped by wall height times 1000 minus the height.
		MessageDef.OnYZAttribute yza = new MessageDef.OnYZAttribute
		{
			width = (int)Mathf.Round(initSize.x),
			depth = (int)Mathf.Round(initSize.z),
			hight = (int)Mathf.Round(initSize.y),
			angle = (int)Mathf.Round(selectObj.transform.eulerAngles.y),
			offground = (int)Mathf.Round(selectObj.transform.position.y * 1000f),
			arg_width = new Vector2(initSize.x * 0.5f, initSize.x * 2f),
			arg_depth = new Vector2(initSize.z * 0.5f, initSize.z * 1.5f),
			arg_hight = new Vector2(initSize.y * 0.5f, initSize.y * 1.5f),
			arg_offground = new Vector2(0f, DHConfig.wallHeight * 1000f - initSize.y)
		};
		// Removing the handler before adding it keeps a single subscription across repeated
		// selections, so one panel edit is applied once.
		MessageInterface<MessageDef.OnYZAttribute>.msgHandler -= OnYZAttributeArg;
		MessageInterface<MessageDef.OnYZAttribute>.msgHandler += OnYZAttributeArg;
		CommInter.OnOpenWindow(PanelName.UIProduct, new UIProductData(string.Empty, yza), true, null, UIManager.UITrasType.DefUI);
		MessageInterface<MessageDef.IsModel>.Dispatch(new MessageDef.IsModel
		{
			arg_obj = selectObj
		});
	}

	private static void OnYZAttributeArg(MessageDef.OnYZAttribute arg)
	{
		// Edits always go to lastEelecObj; x and z position and x and z rotation are kept.
		Vector3 position = lastEelecObj.transform.position;
		Vector3 eulerAngles = lastEelecObj.transform.eulerAngles;
		// Scale is the scale at selection times the requested size over the size measured then, so a
		// 1200 wide item set to 600 gets half its x scale.
		lastEelecObj.transform.localScale = Vector3.Scale(initScale, new Vector3(arg.width / initSize.x, arg.hight / initSize.y, arg.depth / initSize.z));
		// Offground arrives in thousandths, so 750 puts the object at y 0.75.
		lastEelecObj.transform.position = new Vector3(position.x, arg.offground / 1000f, position.z);
		lastEelecObj.transform.eulerAngles = new Vector3(eulerAngles.x, arg.angle, eulerAngles.z);
	}

	private static Vector3 GetSize(Transform trans)
	{
		// Two collider edges are taken in local space and measured after TransformPoint, so object
		// scale and rotation count; the height comes from the world bounds, and all three values
		// are multiplied by 1000.
		Vector3 halfSize = trans.GetComponent<BoxCollider>().size / 2f;
		Vector3 center = trans.GetComponent<BoxCollider>().center;
		Vector3 widthStart = new Vector3(center.x - halfSize.x, center.y, center.z + halfSize.z);
		Vector3 widthEnd = new Vector3(center.x + halfSize.x, center.y, center.z + halfSize.z);
		Vector3 depthStart = new Vector3(center.x - halfSize.x, center.y, center.z + halfSize.z);
		Vector3 depthEnd = new Vector3(center.x - halfSize.x, center.y, center.z - halfSize.z);
		return new Vector3(Vector3.Distance(trans.TransformPoint(widthStart), trans.TransformPoint(widthEnd)), trans.GetComponent<BoxCollider>().bounds.size.y, Vector3.Distance(trans.TransformPoint(depthStart), trans.TransformPoint(depthEnd))) * 1000f;
	}

	public static void UIToolplane(GameObject m_SetleObj = null)
	{
		GameObject productTool = CommonUtils.SetProductTool();
		RectTransform productToolRect = productTool.GetComponent<RectTransform>();
		if (m_SetleObj)
		{
			productTool.SetActive(true);
			// Showing slides the panel to minus parent height over 2.5; hiding slides it to minus
			// the full height.
			productToolRect.DOLocalMoveY(-productTool.transform.parent.GetComponent<RectTransform>().rect.height / 2.5f, delayTime);
			MessageInterface<MessageDef.IsModel>.Dispatch(new MessageDef.IsModel
			{
				arg_obj = m_SetleObj
			});
			// The listed layer codes lock Copy, XuanZhuan and Del; any other code re-enables the
			// Button on every child of the panel.
			switch (m_SetleObj.GetComponent<ModelInfo>().info.json["layer"].ToString())
			{
			case "41":
			case "42":
			case "43":
			case "51":
			case "52":
			case "53":
				productTool.transform.Find("Copy").GetComponent<Button>().interactable = false;
				productTool.transform.Find("XuanZhuan").GetComponent<Button>().interactable = false;
				productTool.transform.Find("Del").GetComponent<Button>().interactable = false;
				break;
			default:
				{
					for (int i = 0; i < productTool.transform.childCount; i++)
					{
						productTool.transform.GetChild(i).GetComponent<Button>().interactable = true;
					}
					break;
				}
			}
		}
		else if (productTool.activeSelf)
		{
			OverrideModelToolPlaneController.sType = OverrideModelToolPlaneController.ToolSelect.None;
			productToolRect.DOLocalMoveY(-productTool.transform.parent.GetComponent<RectTransform>().rect.height, delayTime);
			// The coroutine deactivates the panel once the slide time has passed.
			SystemEvt.StartCoroutineAction(CloseUI(productTool));
		}
	}

	private static System.Collections.IEnumerator CloseUI(GameObject m_obj)
	{
		yield return new WaitForSeconds(delayTime);
		m_obj.SetActive(false);
	}
}
