/*
 * Orbits the camera around a shared pivot at the house centre. Init places the pivot and the
 * camera. Each Update where YiGuiViewCtr.InCamerAre reports false, CameraControll turns mouse
 * input into a desired pitch, yaw and distance, eases toward them, and places the camera on a
 * sphere around the pivot. CameraControllTouch does the same from the gesture values that the
 * On...E callbacks store.
 */
using UnityEngine;

public class Camera3D : MonoBehaviour
{
	float distance = 1f;
	float maxDistance = 200f;
	float minDistance = 0.6f;
	float xSpeed = 200.0f;
	float ySpeed = 200.0f;

	private Transform target;
	int yMinLimit = 0;
	int yMaxLimit = 90;
	int zoomRate = 60;
	float panSpeed = 0.3f;
	float zoomDampening = 7.0f;
	float zoomDampeningRight = 8f;
	Quaternion rotation = default(Quaternion);
	float yDeg = 0.0f;
	float xDeg = 0.0f;
	float currentDistance;
	float desiredDistance;
	Quaternion currentRotation;
	Quaternion desiredRotation;
	Vector3 position;
	/// <summary>
	/// Static, so every Camera3D instance and every re-enable reuses one pivot object.
	/// </summary>
	private static GameObject go;

	void OnEnable()
	{
		Init();
	}

	private Vector2 moveSpeed ;
	private Vector2 rotateSpeed;

	private float pinchSpeed;


	public void Init()
	{
		Vector3 center = DrawHouseUnit.unique.Center(0);
		if (!go)
		{
			go = new GameObject("CamTarget3D");
			go.transform.position = center + transform.forward * distance;
			go.transform.eulerAngles = transform.eulerAngles;
		}
		target = go.transform;
		
		// The pivot sits 2 units above the floor centre and the camera is lifted to height 10. The
		// starting distance is their gap plus 3, so the first orbit starts a little farther back.
		target.position = new Vector3(center.x, 2, center.z);
		transform.position = new Vector3(transform.position.x, 10, transform.position.z);

		distance = Vector3.Distance(transform.position, target.position) + 3;
		currentDistance = distance;
		desiredDistance = distance;
		position = transform.position;
		rotation = transform.rotation;
		currentRotation = transform.rotation;
		desiredRotation = transform.rotation;
		// Only desiredRotation gets the 70-degree downward pitch, so the camera eases into it over
		// the first frames.
		xDeg = 70.0f;
		yDeg = 0.0f;
		desiredRotation = Quaternion.Euler(xDeg, yDeg, 0);
	}

	void Update()
	{
		if (target == null)
			return;

		//如果不在相机围绕视角中心
		if(YiGuiViewCtr.InCamerAre() == false)
		{
			CameraControll();
			ViewMode._UIrayctr = ViewMode.UIrayctr.open;
		}
	}


	void OnDraggingE(DragInfo dragInfoData)
	{
		moveSpeed = dragInfoData.delta;
	}

	void OnPinchingE(PinchInfo pinchInfo)
	{
		pinchSpeed = pinchInfo.magnitude;

	}
	void OnRotateingE(DragInfo dragInfoData)
	{
		rotateSpeed = dragInfoData.delta;
	}



	/// <summary>
	/// 相机控制
	/// </summary>
	public void CameraControllTouch()
	{

		//平板
		if (Input.touchCount == 0)
		{
			return;
		}
		else if (Input.touchCount > 0 && Input.touchCount <= 2)  //单指拖动  双指缩放
		{
			// 单指拖动
			if (Input.touchCount == 1)
			{
				target.rotation = transform.rotation;
				target.Translate(Vector3.right * -moveSpeed.x * panSpeed * Time.deltaTime);
				target.Translate(transform.up * -moveSpeed.y * panSpeed * Time.deltaTime, Space.World);
			}

			//调整缩放
			if (Input.touchCount == 2)
			{
				yDeg += rotateSpeed.x * xSpeed * 0.12f * Time.deltaTime;
				xDeg -= rotateSpeed.y * ySpeed * 0.12f * Time.deltaTime;
				xDeg = ClampAngle(xDeg, yMinLimit, yMaxLimit);
				desiredRotation = Quaternion.Euler(xDeg, yDeg, 0);
				currentRotation = transform.rotation;

				rotation = Quaternion.Lerp(currentRotation, desiredRotation, Time.deltaTime * zoomDampeningRight);
				transform.rotation = rotation;
				desiredDistance += pinchSpeed/200 * Time.deltaTime * zoomRate * Mathf.Abs(desiredDistance);
				desiredDistance = Mathf.Clamp(desiredDistance, minDistance, maxDistance);
				currentDistance = Mathf.Lerp(currentDistance, desiredDistance, Time.deltaTime * zoomDampening);
			}
			// This runs for one or two touches. After a one-finger pan, the camera follows the
			// moved pivot at the last rotation and distance.
			position = target.position - (rotation * Vector3.forward * currentDistance);
			transform.position = position;
		}
	}


	/// <summary>
	/// 相机控制
	/// </summary>
	public void CameraControll()
	{
		//电脑
		{
			if (ShareFunction.CheckGuiRaycastObjects() == false)
			{
				if (Input.GetMouseButton(1))
				{
					yDeg += Input.GetAxis("Mouse X") * xSpeed * 0.02f;
					xDeg -= Input.GetAxis("Mouse Y") * ySpeed * 0.02f;
					xDeg = ClampAngle(xDeg, yMinLimit, yMaxLimit);
					desiredRotation = Quaternion.Euler(xDeg, yDeg, 0);
				}
				//平移
				else if (Input.GetMouseButton(2))
				{
					target.rotation = transform.rotation;
					target.Translate(Vector3.right * -Input.GetAxis("Mouse X") * panSpeed);
					target.Translate(transform.up * -Input.GetAxis("Mouse Y") * panSpeed, Space.World);
				}
				//缩放
				desiredDistance -= Input.GetAxis("Mouse ScrollWheel") * Time.deltaTime * zoomRate * Mathf.Abs(desiredDistance);

			}
		}

		// Easing runs every frame even without input: a factor of 8*0.02 = 0.16 closes 16% of the
		// remaining rotation gap per frame.
		currentRotation = transform.rotation;
		rotation = Quaternion.Lerp(currentRotation, desiredRotation, Time.deltaTime * zoomDampeningRight);
		transform.rotation = rotation;
		desiredDistance = Mathf.Clamp(desiredDistance, minDistance, maxDistance);
		currentDistance = Mathf.Lerp(currentDistance, desiredDistance, Time.deltaTime * zoomDampening);
		// Puts the camera currentDistance behind the pivot along its view direction, keeping the
		// pivot centred on screen.
		position = target.position - (rotation * Vector3.forward * currentDistance);
		transform.position = position;
	}

	/// <summary>
	/// Shifts the angle by one turn when it is beyond ±360, then clamps it. With limits 0..90, a
	/// pitch of 95 becomes 90 and -10 becomes 0, keeping pitch between level and straight down.
	/// </summary>
	static float ClampAngle(float angle, float min, float max)
	{
		if (angle < -360f)
			angle = angle + 360;
		if (angle > 360)
		{
			angle = angle - 360;
		}
		return Mathf.Clamp(angle, min, max);
	}
}
