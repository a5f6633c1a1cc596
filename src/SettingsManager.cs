using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections.Generic;

/// <summary>
/// Kept across scene loads; inspector lists are rebuilt in Awake into monsterSettings indexed by
/// night then monster.
/// </summary>
public class SettingsManager : MonoBehaviour {

	//monster data

	//night

	public int nightCount = 5;

	[Header("Monster count night")]

	//Monsters on Night
	public List <int> nightMonsterCount = new List<int>()
	{
		2,
		4,
		5,
		6,
		7
	};

	public int currentNight;

	//monster settings

	//mop
	[Header("Mop settings")]

	//Сколько стоит в одной комнате
	public List <Vector2> mop_minMaxStayTime = new List<Vector2> (5)
	{
		new Vector2(5, 10),
		new Vector2(5, 10),
		new Vector2(5, 10),
		new Vector2(5, 10),
		new Vector2(5, 10)
	};
	//Сколько отходит назад, если вы зайдете в комнату
	public List <Vector2> mop_minMaxStepBack = new List<Vector2>(5)
	{
		new Vector2(1, 2),
		new Vector2(1, 2),
		new Vector2(1, 2),
		new Vector2(1, 2),
		new Vector2(1, 2)
	};
	//Время наблюдения
	public List <int> mop_observateTime = new List<int>(5)
	{
		2,
		2,
		2,
		2,
		2
	};
	//Задержка перед началом игрой
	public List <int> mop_startDelay = new List<int>(5)
	{
		5,
		5,
		5,
		5,
		5
	};
	//Старт из комнаты
	public List <int> mop_startRoom = new List<int>(5)
	{
		12,
		12,
		12,
		12,
		12
	};

	//playTime
	[Header("PlayTime settings")]

	//Сколько стоит в одной комнате
	public List <Vector2> playTime_minMaxStayTime = new List<Vector2> (5)
	{
		new Vector2(5, 10),
		new Vector2(5, 10),
		new Vector2(5, 10),
		new Vector2(5, 10),
		new Vector2(5, 10)
	};
	//Сколько отходит назад, если вы зайдете в комнату
	public List <Vector2> playTime_minMaxStepBack = new List<Vector2>(5)
	{
		new Vector2(1, 2),
		new Vector2(1, 2),
		new Vector2(1, 2),
		new Vector2(1, 2),
		new Vector2(1, 2)
	};
	//Время наблюдения
	public List <int> playTime_observateTime = new List<int>(5)
	{
		2,
		2,
		2,
		2,
		2
	};
	//Задержка перед началом игрой
	public List <int> playTime_startDelay = new List<int>(5)
	{
		5,
		5,
		5,
		5,
		5
	};
	//Старт из комнаты
	public List <int> playTime_startRoom = new List<int>(5)
	{
		11,
		11,
		11,
		11,
		11
	};

	//sock
	[Header("Sock settings")]

	//Сколько стоит в одной комнате
	public List <Vector2> sock_minMaxStayTime = new List<Vector2> (5)
	{
		new Vector2(5, 10),
		new Vector2(5, 10),
		new Vector2(5, 10),
		new Vector2(5, 10),
		new Vector2(5, 10)
	};
	//Сколько отходит назад, если вы зайдете в комнату
	public List <Vector2> sock_minMaxStepBack = new List<Vector2>(5)
	{
		new Vector2(1, 2),
		new Vector2(1, 2),
		new Vector2(1, 2),
		new Vector2(1, 2),
		new Vector2(1, 2)
	};
	//Время наблюдения
	public List <int> sock_observateTime = new List<int>(5)
	{
		2,
		2,
		2,
		2,
		2
	};
	//Задержка перед началом игрой
	public List <int> sock_startDelay = new List<int>(5)
	{
		5,
		5,
		5,
		5,
		5
	};
	//Старт из комнаты
	public List <int> sock_startRoom = new List<int>(5)
	{
		12,
		12,
		12,
		12,
		12
	};

	//bully
	[Header("Bully settings")]

	//Сколько стоит в одной комнате
	public List <Vector2> bully_minMaxStayTime = new List<Vector2> (5)
	{
		new Vector2(5, 10),
		new Vector2(5, 10),
		new Vector2(5, 10),
		new Vector2(5, 10),
		new Vector2(5, 10)
	};
	//Сколько отходит назад, если вы зайдете в комнату
	public List <Vector2> bully_minMaxStepBack = new List<Vector2>(5)
	{
		new Vector2(1, 2),
		new Vector2(1, 2),
		new Vector2(1, 2),
		new Vector2(1, 2),
		new Vector2(1, 2)
	};
	//Время наблюдения
	public List <int> bully_observateTime = new List<int>(5)
	{
		2,
		2,
		2,
		2,
		2
	};
	//Задержка перед началом игрой
	public List <int> bully_startDelay = new List<int>(5)
	{
		5,
		5,
		5,
		5,
		5
	};
	//Старт из комнаты
	public List <int> bully_startRoom = new List<int>(5)
	{
		12,
		12,
		12,
		12,
		12
	};

	//firstPrize
	[Header("FirstPrize settings")]

	//Сколько стоит в одной комнате
	public List <Vector2> firstPrize_minMaxStayTime = new List<Vector2> (5)
	{
		new Vector2(5, 10),
		new Vector2(5, 10),
		new Vector2(5, 10),
		new Vector2(5, 10),
		new Vector2(5, 10)
	};
	//Сколько отходит назад, если вы зайдете в комнату
	public List <Vector2> firstPrize_minMaxStepBack = new List<Vector2>(5)
	{
		new Vector2(1, 2),
		new Vector2(1, 2),
		new Vector2(1, 2),
		new Vector2(1, 2),
		new Vector2(1, 2)
	};
	//Время наблюдения
	public List <int> firstPrize_observateTime = new List<int>(5)
	{
		2,
		2,
		2,
		2,
		2
	};
	//Задержка перед началом игрой
	public List <int> firstPrize_startDelay = new List<int>(5)
	{
		5,
		5,
		5,
		5,
		5
	};
	//Старт из комнаты
	public List <int> firstPrize_startRoom = new List<int>(5)
	{
		11,
		11,
		11,
		11,
		11
	};

	//principal
	[Header("Principal settings")]

	//Сколько стоит в одной комнате
	public List <Vector2> principal_minMaxStayTime = new List<Vector2> (5)
	{
		new Vector2(5, 10),
		new Vector2(5, 10),
		new Vector2(5, 10),
		new Vector2(5, 10),
		new Vector2(5, 10)
	};
	//Сколько отходит назад, если вы зайдете в комнату
	public List <Vector2> principal_minMaxStepBack = new List<Vector2>(5)
	{
		new Vector2(1, 2),
		new Vector2(1, 2),
		new Vector2(1, 2),
		new Vector2(1, 2),
		new Vector2(1, 2)
	};
	//Время наблюдения
	public List <int> principal_observateTime = new List<int>(5)
	{
		2,
		2,
		2,
		2,
		2
	};
	//Задержка перед началом игрой
	public List <int> principal_startDelay = new List<int>(5)
	{
		5,
		5,
		5,
		5,
		5
	};
	//Старт из комнаты
	public List <int> principal_startRoom = new List<int>(5)
	{
		11,
		11,
		11,
		11,
		11
	};

	//baldi
	[Header("Baldi settings")]

	//Сколько стоит в одной комнате
	public List <Vector2> baldi_minMaxStayTime = new List<Vector2> (5)
	{
		new Vector2(5, 10),
		new Vector2(5, 10),
		new Vector2(5, 10),
		new Vector2(5, 10),
		new Vector2(5, 10)
	};
	//Сколько отходит назад, если вы зайдете в комнату
	public List <Vector2> baldi_minMaxStepBack = new List<Vector2>(5)
	{
		new Vector2(1, 2),
		new Vector2(1, 2),
		new Vector2(1, 2),
		new Vector2(1, 2),
		new Vector2(1, 2)
	};
	//Время наблюдения
	public List <int> baldi_observateTime = new List<int>(5)
	{
		2,
		2,
		2,
		2,
		2
	};
	//Задержка перед началом игрой
	public List <int> baldi_startDelay = new List<int>(5)
	{
		5,
		5,
		5,
		5,
		5
	};
	//Старт из комнаты
	public List <int> baldi_startRoom = new List<int>(5)
	{
		11,
		11,
		11,
		11,
		11
	};

	//settings
	//Задержка перед закрытием двери(сек)

	public int doorDelay = 3;

	//Порядок [ночь][монстр]
	public List <List <MonsterSettings>> monsterSettings;
	
	//map - карта конктретной игры

	public List <MapPoint> mapPoints = new List<MapPoint> (16)
	{
		//считаем комнаты по 0 триггер
		//-1 - ST_1
		new MapPoint(){value = -3, input = new int[] {3, 4}, output = new int[0]},
		//-2 - ST_2
		new MapPoint(){value = -2, input = new int[] {2, 3}, output = new int[0]},
		//-3 - ST_3
		new MapPoint(){value = -1, input = new int[] {1, 2}, output = new int[0]},
		//1 - SL_1 - спавн 1
		new MapPoint(){value = 1, input = new int[] {5}, output = new int[]{-1}},
		//2 - SL_2 - спавн 2
		new MapPoint(){value = 2, input = new int[] {7, 8}, output = new int[]{-1, -2}},
		//3 - SL_3 - спавн 3
		new MapPoint(){value = 3, input = new int[] {6, 7, 8}, output = new int[]{-2, -3}},
		//4 - SL_4 - спавн 4
		new MapPoint(){value = 4, input = new int[] {6}, output = new int[]{-3}},
		//5 - DR_W - Дверь
		new MapPoint(){value = 5, input = new int[] {7, 10}, output = new int[]{1}},
		//6 - DR_E - Дверь
		new MapPoint(){value = 6, input = new int[] {9}, output = new int[]{3, 4}},
		//7 - CR_W - ФУншуя комната
		new MapPoint(){value = 7, input = new int[] {10}, output = new int[]{2, 3, 5}},
		//8 - CR_E - Ресепешн
		new MapPoint(){value = 8, input = new int[] {10, 11, 12}, output = new int[]{2, 3}},
		//9 - CR_COR_S- Малый Коридор
		new MapPoint(){value = 9, input = new int[] {13}, output = new int[]{6}},
		//10 - CR_COR_N - Большой Коридор
		new MapPoint(){value = 10, input = new int[] {11, 12}, output = new int[]{5, 7, 8}},
		//11 - ED - Выход
		new MapPoint(){value = 11, input = new int[0], output = new int[]{8, 10, 13}},
		//12 - ED - Выход
		new MapPoint(){value = 12, input = new int[0], output = new int[]{8, 10, 13}},
		//13 - ST_4 - Бассейн
		new MapPoint(){value = 13, input = new int[] {11, 12}, output = new int[]{9}}
	};

	/// <summary>
	/// A struct, so changing a list element in place needs reading it out, editing the copy and
	/// writing it back.
	/// </summary>
	public struct MapPoint
	{
		public int[] input;
		public int[] output;
		public int value;
	}

	public struct MonsterSettings
	{
		/// <summary>
		/// The order of entries added in Awake (Mop, PlayTime, Sock, Bully, FirstPrize, Principal,
		/// Baldi) sets the index of each monster within a night.
		/// </summary>
		public Game.MonsterType monsterType;
		public Vector2 minMaxStayTime;		//Сколько стоит в одной комнате
		public Vector2 minMaxStepBack;		//Сколько отходит назад, если вы зайдете в комнату
		public int observateTime;			//Время наблюдения
		public int startDelay;				//Задержка перед началом игрой
		public int startRoom;				//Старт из комнаты
	}




	void Awake()
	{
		// Must run before GameOver loads a new scene, or this object and its settings are
		// destroyed with the current scene.
		DontDestroyOnLoad (gameObject);

		monsterSettings = new List<List<MonsterSettings>>();

		// nightCount decides how many nights are built; raising it beyond list lengths throws
		// ArgumentOutOfRangeException.
		for (int i = 0; i < nightCount; i++) 
		{
			monsterSettings.Add(new List<MonsterSettings>());

			monsterSettings[i].Add (new MonsterSettings()
				{
					monsterType = Game.MonsterType.Mop,
					minMaxStayTime = mop_minMaxStayTime[i],
					minMaxStepBack = mop_minMaxStepBack[i],
					observateTime = mop_observateTime[i],
					startDelay = mop_startDelay[i],					
					startRoom = mop_startRoom[i]
				});

			monsterSettings[i].Add (new MonsterSettings()
				{
					monsterType =  Game.MonsterType.PlayTime,
					minMaxStayTime = playTime_minMaxStayTime[i],
					minMaxStepBack = playTime_minMaxStepBack[i],
					observateTime = playTime_observateTime[i],
					startDelay = playTime_startDelay[i],
					startRoom = playTime_startRoom[i]
				});

			monsterSettings[i].Add (new MonsterSettings()
				{
					monsterType =  Game.MonsterType.Sock,
					minMaxStayTime = sock_minMaxStayTime[i],
					minMaxStepBack = sock_minMaxStepBack[i],
					observateTime = sock_observateTime[i],
					startDelay = sock_startDelay[i],
					startRoom = sock_startRoom[i]
				});

			monsterSettings[i].Add (new MonsterSettings()
				{
					monsterType =  Game.MonsterType.Bully,
					minMaxStayTime = bully_minMaxStayTime[i],
					minMaxStepBack = bully_minMaxStepBack[i],
					observateTime = bully_observateTime[i],
					startDelay = bully_startDelay[i],
					startRoom = bully_startRoom[i]
				});

			monsterSettings[i].Add (new MonsterSettings()
				{
					monsterType =  Game.MonsterType.FirstPrize,
					minMaxStayTime = firstPrize_minMaxStayTime[i],
					minMaxStepBack = firstPrize_minMaxStepBack[i],
					observateTime = firstPrize_observateTime[i],
					startDelay = firstPrize_startDelay[i],
					startRoom = firstPrize_startRoom[i]
				});

			monsterSettings[i].Add (new MonsterSettings()
				{
					monsterType =  Game.MonsterType.Principal,
					minMaxStayTime = principal_minMaxStayTime[i],
					minMaxStepBack = principal_minMaxStepBack[i],
					observateTime = principal_observateTime[i],
					startDelay = principal_startDelay[i],
					startRoom = principal_startRoom[i]
				});

			monsterSettings[i].Add (new MonsterSettings()
				{
					monsterType =  Game.MonsterType.Baldi,
					minMaxStayTime = baldi_minMaxStayTime[i],
					minMaxStepBack = baldi_minMaxStepBack[i],
					observateTime = baldi_observateTime[i],
					startDelay = baldi_startDelay[i],
					startRoom = baldi_startRoom[i]
				});
		}

		// Resets to night 0 and moves on to scene 1 right after setup, which is why the first
		// scene only hosts this object.
		GameOver ();
	}

	public int GetNightMonsterCount()
	{
		// currentNight is 0-based, so night 1 reads entry 0.
		return nightMonsterCount [currentNight];
	}

	public void StartGame()
	{
		SceneManager.LoadScene (2);
	}

	public void NextNight()
	{
		// No bound check; callers should test IsLastNight first, since night nightCount has no
		// settings.
		currentNight++;

		StartGame ();
	}

	public void GameOver()
	{
		currentNight = 0;

		SceneManager.LoadScene (1);
	}


	public bool IsLastNight()
	{
		// With nightCount 5 the last night is currentNight 4.
		return currentNight == nightCount - 1;
	}

}
