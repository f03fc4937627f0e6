using UnityEngine;

public class CoinsCopter : MonoBehaviour {

	public static CoinsCopter instance;
	/// <summary>
	/// Все логика, ливитация вокруг игрока и перемещение
	/// </summary>
	public GameObject body;

	/// <summary>
	/// Упорядоченные предоставленные каждый определенный период монеты и бомбы
	/// </summary>
	/// <returns>Prefabs шаблоны</returns>
	public GameObject Coin;
	public GameObject Diamond;

	public float coinDelay = 0.5f;
	public float diamondDelay = 1.0f;

	/// <summary>
	/// Control os, если процесс начался 
	/// </summary>
	/// <returns>true or false</returns>
	private bool started;

	//Просто вектор, чтоб несоздавать его каждый раз
	private Vector3 tmpVec;

	//Позиции вехол и оригинальных данных
	private Vector3 targetPos = new Vector3(0,8,30);
	private Vector3 startPos;

	/// <summary>
	/// Сколько ждать
	/// </summary>
	public float timer;



	/// <summary>
	/// Счетчик внутри двигательной системы
	/// </summary>
	public float activeTimer;

	/// <summary>
	/// Вычисление сколько ждать, пока бомбы упадут и монеты
	/// </summary>
	private float coinTimer;
	private float diamondTimer;


	//Тут записываем GameObject-ы, чтобы одного раза создать и потом обратно переходить спустя время
	private GameObject[] coins;
	private GameObject[] diamonds;
	//Записываем где, должен будет, мы вставлять GameObject
	private int coinCounter;
	private int diamondCounter;


	private void Awake()
	{
		instance = this;
	}

	// Use this for initialization
	void Start () 
	{
		coins = new GameObject[Mathf.CeilToInt(2.5f/coinDelay)];
		diamonds = new GameObject[Mathf.CeilToInt(2.5f/diamondDelay)];

		startPos = body.transform.localPosition;
	}
	

	void Update() 
	{
		//change volume
		audio.volume = (3.0f - (Vector3.Distance(body.transform.localPosition, targetPos)/3.0f))/3.0f;
		
		if(!Stats.instance.isDead) {
			transform.localPosition = PlayerInit.instance.transform.localPosition + Vector3.up * - Mathf.Sin(activeTimer);
			transform.localEulerAngles = PlayerInit.instance.transform.localEulerAngles;
			transform.Translate( Vector3.right *  ( -Controls.instance.currX + 2));
		}
		
		if(!started && timer > SpecialsManager.instance.timerToEvent && TrackBuilder.instance.currScenario != 1 && Adrenaline.instance.counter == 0)
		{
			timer = 0;
			started = true;
			TrackBuilder.instance.canSwitchScenario = false;
			TrackBuilder.instance.canSpawntunnel = false;
		}
				
		//Последовательно ход событий
		if(started)
		{
			//Если время работы вышло
			if(activeTimer > 25)
			{
				//Плавно возвращается обратно
				body.transform.localPosition = Vector3.MoveTowards(body.transform.localPosition, startPos, Time.deltaTime * 15);
				tmpVec = body.transform.localEulerAngles;
				tmpVec.y = Mathf.MoveTowardsAngle(tmpVec.y, 90, Time.deltaTime * 20); 
				body.transform.localEulerAngles = tmpVec;

				//Если достигнул целевой точки
				if(body.transform.localPosition == startPos)
				{
					activeTimer = 0;
					started = false;
					
					TrackBuilder.instance.canSwitchScenario = true;
					TrackBuilder.instance.canSpawntunnel = true;
					TrackBuilder.instance.canSpawnDynamic = true;

					SpecialsManager.instance.OnCoinsCopterEnd();
				}
			}
			else
			{
				//Плавно движение к цели
				body.transform.localPosition = Vector3.MoveTowards(body.transform.localPosition, targetPos, Time.deltaTime * 2);
				tmpVec = body.transform.localEulerAngles;
				tmpVec.y = Mathf.MoveTowardsAngle(tmpVec.y,0, Time.deltaTime * 6); 
				body.transform.localEulerAngles = tmpVec;

				//Если добрался до цели, то начать бомы спавнить
				if(body.transform.localPosition == targetPos)
				{
					activeTimer += Time.deltaTime;


					if(activeTimer > 4 && !Stats.instance.isDead) 
					{
						coinTimer += Time.deltaTime;
						diamondTimer += Time.deltaTime;
					}

					if(diamondTimer > diamondDelay)
					{
						diamondTimer -= diamondDelay;
						coinTimer = 0;

						//Если для этого выбранного GameObject нету то создать новый, если уже так сумелось что мы возврашаемся к одному и тому же GameObject - просто переместить на нужное место и показать её
						if(diamonds[diamondCounter] == null)
							diamonds[diamondCounter] = Instantiate(Diamond, body.transform.position, Quaternion.identity) as GameObject;
						else 
						{
							diamonds[diamondCounter].SetActive(true);
							diamonds[diamondCounter].GetComponent<CoinC>().body.gameObject.SetActive(true);
							diamonds[diamondCounter].collider.enabled = true;
							diamonds[diamondCounter].transform.position = body.transform.position;
						}

						//Просто переход наверх, так как закольцовано у нас количество GameObject-ов(и индивидуальный код счетчика), то каждый раз доходит до максимума и возврашался обратно, плюс экономит для них память
						diamondCounter = (diamondCounter + 1) % diamonds.Length;
					}

					if(coinTimer > coinDelay && diamondTimer < diamondDelay - coinDelay)
					{
						coinTimer -= coinDelay;

						//Если для этого выбранного GameObject нету то создать новый, если уже так сумелось что мы возврашаемся к одному и тому же GameObject - просто переместить на нужное место и показать её
						if(coins[coinCounter] == null)
							coins[coinCounter] = Instantiate(Coin, body.transform.position, Quaternion.identity) as GameObject;
						else 
						{
							coins[coinCounter].SetActive(true);
							coins[coinCounter].GetComponent<CoinC>().body.gameObject.SetActive(true);
							coins[coinCounter].collider.enabled = true;
							coins[coinCounter].transform.position = body.transform.position;
						}

						if(coinCounter % 2 == 1)
							coins[coinCounter].GetComponent<CoinC>().rand = 1.9f * (Random.Range(0,3) - 1);
						else coins[coinCounter].GetComponent<CoinC>().rand = 0.0f;

						//Просто переход наверх, так как закольцовано у нас количество GameObject-ов(и индивидуальный код счетчика), то каждый раз доходит до максимума и возврашался обратно, плюс экономит для них память
						coinCounter = (coinCounter + 1) % coins.Length;
					}

					//Startujemy event
					if(!SpecialsManager.instance.IsSpecialRunning())
					{
						SpecialsManager.instance.OnCoinsCopterStart();
					}
				}

			}
		}
		else
		{
			//Если не начал событие, то счетчик продолжает считать
			timer += Time.deltaTime;
		}
	}

	public void Reset()
	{
		//Delete all coins and bombs
		for(int i = 0; i < coins.Length; i++)
		{
			if(coins[i] != null)
				Destroy(coins[i]);
		}
		for(int i = 0; i < diamonds.Length; i++)
		{
			if(diamonds[i] != null)
				Destroy(diamonds[i]);
		}

		//Reset all values
		timer = 0;
		activeTimer = 0;
		coinTimer = 0;
		coinCounter = 0;
		started = false;
		body.transform.localPosition = startPos;
	}
}
