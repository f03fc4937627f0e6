using UnityEngine;

public class CameraFollow : MonoBehaviour {

	public static CameraFollow instance;

	//Конечное положение, в котоое движется регулировочный угол
	public Vector3 cameraPos;
	public Vector3 cameraRot;
	public float cameraSpeed;

	//Регулировки позиции
	private Vector3 pos;
	private Vector3 rot;


	//Transform за кого следуит камера
	private Transform player;

	private Vector3 initRot;
	private Vector3 initPos;

	private Vector3 targetRot;

	private void Awake()
	{
		instance = this;
	}

	void Start () 
	{
		initPos = transform.localPosition;
		initRot = transform.localEulerAngles;

		targetRot = cameraRot;

		pos = transform.localPosition;
		rot = transform.localEulerAngles;

		player = transform.parent;
	}

	// Update is called once per frame
	void LateUpdate () 
	{
		if(PlayerInit.instance.timer < 1) return;

		//Если умер, то теперь либо падает либо на другой машине
		if(Stats.instance.isDead)
		{
			//Стираем связку с тем, что за кем следоать
			transform.parent = null;

			//Кватернионами все равно нельзя C#
			rot = transform.eulerAngles;

			transform.LookAt(player);
			cameraRot = transform.eulerAngles;

			rot.x = Mathf.LerpAngle(rot.x, cameraRot.x, 2 * cameraSpeed * Time.deltaTime);
			rot.y = Mathf.LerpAngle(rot.y, cameraRot.y, 2 * cameraSpeed * Time.deltaTime);
			rot.z = Mathf.LerpAngle(rot.z, cameraRot.z, 2 * cameraSpeed * Time.deltaTime);

			transform.eulerAngles = rot;
		}
		else
		{
			//LerpTo для позиции, углы регулируем Lerp-Angle
			pos.x = Mathf.Lerp(pos.x, cameraPos.x, cameraSpeed * Time.deltaTime);
			pos.y = Mathf.Lerp(pos.y, cameraPos.y, cameraSpeed * Time.deltaTime);
			pos.z = Mathf.Lerp(pos.z, cameraPos.z, cameraSpeed * Time.deltaTime);

			transform.localPosition = pos;

			rot.x = Mathf.LerpAngle(rot.x, cameraRot.x, cameraSpeed * Time.deltaTime);
			rot.y = Mathf.LerpAngle(rot.y, cameraRot.y, cameraSpeed * Time.deltaTime);
			rot.z = Mathf.LerpAngle(rot.z, cameraRot.z, cameraSpeed * Time.deltaTime);

			transform.localEulerAngles = rot;
		}
	}

	public void Reset()
	{
		cameraRot = targetRot;
		transform.parent = player;
		transform.localPosition = pos = initPos;
		transform.localEulerAngles = rot = initRot;
	}
}
