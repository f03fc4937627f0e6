/*
 * Each time it is enabled, the banner slides up from y -300 toward y 5 during its first second,
 * then holds. After 4 seconds it slides back down, and after 5 it disables itself, copying the HUD
 * panel's alpha every frame.
 */
using UnityEngine;

public class NewsCopterHUD : MonoBehaviour {

	public UIPanel HUDPanel;
	
	private UIPanel panel;
	private float timer;
	
	private Vector3 startPos = new Vector3(0, -300, -20);
	private Vector3 targetPos = new Vector3(0, 5, -20);

	private void Awake()
	{
		panel = GetComponent<UIPanel>();
		gameObject.SetActive(false);
	}

	private void Start()
	{
		panel.alpha = HUDPanel.alpha;
	}

	private void OnEnable()
	{
		timer = 0;
		transform.localPosition = startPos;
	}

	private void Update () 
	{
		panel.alpha = HUDPanel.alpha;
		
		timer += Time.deltaTime;
		
		if(timer > 5)
			gameObject.SetActive(false);
		else if(timer < 1)
			transform.localPosition = Vector3
				.MoveTowards(transform.localPosition, targetPos, 350 * Time.deltaTime);
		else if(timer > 4)
			transform.localPosition = Vector3
				.MoveTowards(transform.localPosition, startPos, 350 * Time.deltaTime);
	}
}
