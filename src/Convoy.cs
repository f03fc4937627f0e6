/*
 * Runs a convoy truck event as a state machine: 0 waits for the event timer, 1 waits with a
 * planned lane sequence for GoGoGo, 2 drives and drops bombs or coins, 3 finishes the current lane
 * change after Success, and 4 lets BotCar steer for three seconds before Reset. Map point triggers
 * give FixedUpdate the curve to follow and start each planned lane change.
 */
using UnityEngine;

public class Convoy : MonoBehaviour 
{
	public static Convoy instance;

	public Transform body;

	public GameObject Coin;
	public GameObject Bomb;

	float timer;
	int state;
	float speed;
	float turning;

	int coinCounter;
	GameObject[] coins;
	int bombCounter;
	GameObject[] bombs;

	float turnValue;

	int currLane = 1;
	/// <summary>
	/// Planned lateral offsets, one per lane change, in steps of 2 units; filled when the event
	/// starts.
	/// </summary>
	public int[] lane = new int[9 * 2];

	public Transform point;

	void Awake ()
	{
		instance = this;		
	}

	void Start ()
	{
		coins = new GameObject[5];
		bombs = new GameObject[5];
		timer = 0;
	}
	
	void Update ()
	{	
		if (state == 0)
		{
			timer += Time.deltaTime;
			if (timer > SpecialsManager.instance.timerToEvent && Adrenaline.instance.counter == 0)
			{
				timer = 0;
				state = 1;
				SpecialsManager.instance.OnConvoyStart();

				int side = 0;
				lane[0] = 1 * 2;
				currLane = 1;
				// Each entry moves 2 up or down from the previous one and wraps back inside -2..6,
				// so neighbours never match: from -2 a downward step gives -4 + 4 = 0, and from 6
				// an upward step gives 8 - 4 = 4.
				for (int i = 1; i < lane.Length; i++)
				{
					side = Random.Range(0, 2);
					if (side == 0)
					{
						lane[i] = lane[i - 1] - 1 * 2;
						if (lane[i] < -2)
							lane[i] += 4;
					}
					else
					{
						lane[i] = lane[i - 1] + 1 * 2;
						if (lane[i] > 6)
							lane[i] -= 4;
					}
				}
			}
		}
		else if (state == 2)
		{
			timer += Time.deltaTime;
			if (timer > 1)
			{
				timer = 0;
				// A value in 0..4 below 2 gives an even chance of a bomb or a coin, each placed
				// 1.8 units behind the body from a round-robin pool of five.
				if (Random.Range(0f, 4f) < 2)
				{
					if (bombs[bombCounter] == null)
						bombs[bombCounter] = Instantiate(Bomb, body.transform.position + Vector3.up - Vector3.forward * 1.8f, Quaternion.identity) as GameObject;
					else
					{
						bombs[bombCounter].transform.position = body.transform.position + Vector3.up - Vector3.forward * 1.8f;
						bombs[bombCounter].SetActive(true);
					}
					bombCounter = (bombCounter + 1) % bombs.Length;
				}
				else
				{
					if (coins[coinCounter] == null)
						coins[coinCounter] = Instantiate(Coin, body.transform.position + Vector3.up - Vector3.forward * 1.8f, Quaternion.identity) as GameObject;
					else
					{
						coins[coinCounter].SetActive(true);
						coins[coinCounter].GetComponent<CoinC>().body.gameObject.SetActive(true);
						coins[coinCounter].collider.enabled = true;
						coins[coinCounter].transform.position = body.transform.position + Vector3.up - Vector3.forward * 1.8f;
					}
					coinCounter = (coinCounter + 1) % coins.Length;
				}
			}
		}
		else if (state == 3)
		{
			if (turning == 0)
			{				
				state = 4;
				timer = 0;
				GetComponent<BotCar>().enabled = true;
				GetComponent<BotCar>().SetPoint(point);
			}
		}
		else if (state == 4)
		{
			timer += Time.deltaTime;
			if (timer > 3)
			{
				timer = 0;
				SpecialsManager.instance.OnConvoyEnd();
				Reset();
			}
		}
	}

	void FixedUpdate()
	{
		if (state == 2 || state == 3)
		{
			if (Stats.instance.isDead == true)
				speed = Mathf.MoveTowards(speed, 0, 0.25f);
			else
				speed = Mathf.MoveTowards(speed, Movement.instance.speed, 0.1f);

			if (turning != 0)
			{
				transform.Translate(Vector3.right * Mathf.Sign(turning) * speed / 1000);		
	
				if (Mathf.Abs(turning) > 0.5f)
					body.Rotate(Vector3.up * Mathf.Sign(turning) * speed / 200);
				else
					body.Rotate(Vector3.up * Mathf.Sign(turning) * -speed / 200);

				// turning drops from 1 to 0 in 2000/speed steps while each step shifts speed/1000
				// sideways, so every lane change covers 2 units whatever the speed; the body yaws
				// out for the first half and back for the second.
				turning = Mathf.MoveTowards(turning, 0, speed / 2000);
			}
			if (point != null)
			{				
				// An arc of speed*0.01 per step around the point at radius localPosition.x,
				// converted to degrees; for example, speed 100 and radius 50 give about 1.15
				// degrees.
				transform.RotateAround(point.position, Vector3.up, speed * 0.01f * 180 / (3.141f * point.localPosition.x));
			}
			else
				transform.Translate(Vector3.forward * speed * 0.01f);
		}		
	}

	void GoGoGo()
	{
		if (state == 1)
		{			
			transform.parent = null;
			speed = Movement.instance.speed;
			state = 2;
		}
	}

	public void Reset()
	{
		state = 0;
		timer = 0;
		transform.rotation = Quaternion.identity;
		transform.position = Vector3.zero;
		body.localRotation = Quaternion.identity;
		body.localPosition = Vector3.zero;
		GetComponent<BotCar>().Reset();
		GetComponent<BotCar>().enabled = false;
		for (int i = 0; i < coins.Length; i++)
		{
			if (coins[i] != null)
				Destroy(coins[i]);
		}
		for (int i = 0; i < bombs.Length; i++)
		{
			if (bombs[i] != null)
				Destroy(bombs[i]);
		}

	}

	public void Success()
	{
		state = 3;
	}

	public void SetPoint(Transform point)
	{
		this.point = point;
	}

	void OnTriggerEnter(Collider other)
	{
		if (other.name == "MapPoint")
		{
			point = other.GetComponent<MapPoint>().point;
			if (GetComponent<BotCar>().enabled == true)
				GetComponent<BotCar>().SetPoint(point);

			if (turning == 0 && state == 2)
			{
				transform.rotation = other.transform.rotation;
				if (currLane < lane.Length)
				{					
					turning = lane[currLane] > lane[currLane - 1] ? 1 : -1;
					currLane++;
				}
			}
		}
	}
}
