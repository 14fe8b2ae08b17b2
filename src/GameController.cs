/*
 * Runs one race scene. Start calls Initialize, which reads the mode, skin, level and counters
 * saved in PlayerPrefs, spawns the player (plus two bots in multiplayer), wires the cameras and
 * input to it, and has the level generator build the first stretch of track. Update keeps
 * generating track ahead of the leading runner, speeds up bots that fall behind, and handles
 * Escape. Runners call back into PlayerFinished or GameOver, which open the finish or game-over
 * panels and credit coins to the saved Balance. The lists players, controllers and ais are filled
 * in one loop, so one index refers to one runner.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameController : MonoBehaviour 
{
	/// <summary>
	/// Only the name of each value is stored under the "GameType" key, and Initialize compares
	/// against ToString, so renaming a value stops saved selections from matching.
	/// </summary>
	public enum GameType { MultyPlayer, SinglePlayer, FreeRun, Tutorial}
	public GameType gameType = GameType.FreeRun;

    public Text lblFPS;
    /// <summary>
    /// Smoothed seconds per frame for the FPS label. Starting at 1 makes the label begin near 1 and
    /// climb as new frames are averaged in.
    /// </summary>
    private float frameTime = 1;
    private Transform player;
    private ParkourController playerController;
    /// <summary>
    /// Initialize adds the local player first, and in multiplayer two bots follow. controllers and
    /// ais hold the matching components at the same index, and an ais entry is null for a runner
    /// without an AI.
    /// </summary>
    private List<Transform> players = new List<Transform>();
    private List<ParkourController> controllers = new List<ParkourController>();
    private List<AI> ais = new List<AI>();
    public LevelGenerator generator;
    /// <summary>
    /// End of the generated track along z. Each Generate call takes the old end and returns the new
    /// one.
    /// </summary>
    private float lastGeneratedDist;
    public RectTransform gameOverMenu;
	public Button btnContinue;
	public Button btnGetContinues;
    public Text lblContinue;
    public Text lblGameOver;
    public Text lblPassed;
    public Button btnNext;
    /// <summary>
    /// How many ad-rewarded continues remain in this scene. GameOver and GetContinues check it, and
    /// VideoFinished spends one.
    /// </summary>
    private int uses = 2;
    public bool gameOver;
	public Text lblDist;
	public Text lblBest;
	public RectTransform startPanel;
    public RectTransform gamePanel;
    public RectTransform pausePanel;
    public RectTransform tutorialPanel;
    public RectTransform finishPanel;
    public RectTransform btnPause;
    public RectTransform btnCam;
    public RectTransform btnSpeedUp;
    public Text lblSpeedUps;
    public Building tutorialBuilding;
    private bool started = false;

	public GMANickDB nickGenerator;
	public Camera camera1st;
	public Camera camera3rd;
	private Camera cam;

	public GameObject bonusPrefab1;
	public GameObject bonusPrefab2;

	public InputController input;

	public ParkourController[] playersPrefabs;
	public AI[] aiPrefabs;
	public Tutorial tutorial;
	public Finish finish;

	public RectTransform pnlExit;
	public Text lblCountDown;

	public Text lblEarn;
	public Text lblBonus;
	public Text lblBalance;
	/// <summary>
	/// Finish-order counter shared by all runners. PlayerFinished increments it and gives the new
	/// value to the runner that just finished.
	/// </summary>
	private int place = 0;
	public Text lblPlace;
	public Text lblRating;
	public Text lblWorldPlace;

	/// <summary>
	/// Guards ShowFinishMenu so that finish rewards are granted once per scene load.
	/// </summary>
	private bool finished = false;

	public Button btnCam0;
	public Button btnCam1;

	private bool paused = false;
	public RectTransform pnlBests;

	public void Initialize()
	{
		// Runners placed in the scene by hand are hidden, so only the ones spawned below take
		// part.
		ParkourController[] placed = FindObjectsOfType<ParkourController>();
		for (int i = 0; i < placed.Length; i++) 
		{
			placed[i].gameObject.SetActive(false);
		}

		finish.gameObject.SetActive(false);

		// A stored string that matches none of the checks below leaves the inspector value of
		// gameType in place.
		string saveGameType = PlayerPrefs.GetString("GameType", GameType.FreeRun.ToString());
		if(saveGameType == GameType.MultyPlayer.ToString())
		{
			gameType = GameType.MultyPlayer;
		}
		if(saveGameType == GameType.SinglePlayer.ToString())
		{
			gameType = GameType.SinglePlayer;
		}
		if(saveGameType == GameType.FreeRun.ToString())
		{
			gameType = GameType.FreeRun;
		}
		if(saveGameType == GameType.Tutorial.ToString())
		{
			gameType = GameType.Tutorial;
		}
		Debug.Log("GameController start "+PlayerPrefs.GetString("GameType") + " " + gameType);

		int skinIndex = PlayerPrefs.GetInt("Skin", 0);

		// The saved skin index selects the prefab directly, so it must lie within playersPrefabs.
		playerController = Instantiate(playersPrefabs[skinIndex]);
		camera1st.GetComponent<FirstPersonCamera>().rotate = playerController.rotatateHead;
		player = playerController.transform;
		players.Add(player);		
		player.gameObject.SetActive(true);

		tutorial.controller = playerController;
		input.controller = playerController;
		camera1st.GetComponent<FirstPersonCamera>().head = playerController.head;
		camera1st.GetComponent<FirstPersonCamera>().controller = playerController;
		camera3rd.GetComponent<ThirdPersonCamera>().follow = player;
		camera3rd.GetComponent<ThirdPersonCamera>().controller = playerController;

		// The tutorial track continues after the hand-built tutorial building, so generation
		// starts at that building's length. Other modes hide the building and start from the
		// field's current value.
		if(gameType == GameType.Tutorial){
			lastGeneratedDist = tutorialBuilding.length;
		}else{
			if(tutorialBuilding != null)
				tutorialBuilding.gameObject.SetActive(false);
		}

		// Each mode sets its own generator flag and clears the others. Tutorial leaves all three
		// flags false and keeps the generator's existing rnd and bonusPrefab.
		if(gameType == GameType.MultyPlayer)
		{
			generator.rnd = 2;
			generator.bonusPrefab = bonusPrefab1;
			generator.multiPlayer = true;
		}else{
			generator.multiPlayer = false;
		}
		if(gameType == GameType.SinglePlayer)
		{
			generator.rnd = -3;
			generator.bonusPrefab = bonusPrefab2;
			generator.singlePlayer = true;
			generator.level = PlayerPrefs.GetInt("Level");
		}else{
			generator.singlePlayer = false;
		}
		if(gameType == GameType.FreeRun)
		{
			generator.rnd = -3;
			generator.bonusPrefab = bonusPrefab2;
			generator.freeRun = true;
		}else{
			generator.freeRun = false;			
		}
		lastGeneratedDist = generator.Generate(lastGeneratedDist);
		
		gameOver = false;
        gameOverMenu.gameObject.SetActive(false);
        startPanel.gameObject.SetActive(true);
        gamePanel.gameObject.SetActive(false);
        pausePanel.gameObject.SetActive(false);
        tutorialPanel.gameObject.SetActive(false);
        finishPanel.gameObject.SetActive(false);
        paused = false;
        started = false;
        Time.timeScale = 1;
        btnPause.gameObject.SetActive(true);
		btnCam.gameObject.SetActive (false);
        btnSpeedUp.gameObject.SetActive(false);

        if(gameType == GameType.MultyPlayer)
        {
			//Add bots

			for(int i=1; i<3; i++)
			{
				// The bots take slots 2 and 3. Their nicks come from "Player2" and "Player3", with
				// a random nick as the fallback.
				string tmpNick = PlayerPrefs.GetString("Player"+(i+1), nickGenerator.GetRandomNick());

				int tmpIndex = 0;
				for(int k=0; k<tmpNick.Length; k++)
				{
					tmpIndex += tmpNick[k];
				}
				// The character codes of the nick are summed and taken modulo the prefab count, so
				// a stored nick always picks the same bot model. For example, "ab" sums to 195,
				// which picks index 3 out of four prefabs.
				tmpIndex = tmpIndex % aiPrefabs.Length;
				Transform p = Instantiate(aiPrefabs[tmpIndex]).transform;

				players.Add(p);
			}

            finish.gameObject.SetActive(true);
            finish.transform.position = new Vector3(-8, 0, 306);
            					
			//Set nicks
			for(int i=0; i<players.Count; i++)
			{
				// A runner with a nick billboard shows its nick above it. In both branches the
				// nick is also copied to the runner's ParkourController, which FinishCoroutine
				// sends with the rating.
				NickBilboard billboard = players[i].GetComponentInChildren<NickBilboard>();
				if(billboard != null)
				{
					string tmpNick = PlayerPrefs.GetString("Player"+(i+1), nickGenerator.GetRandomNick());
					Debug.Log("Player"+(i+1) + " "+tmpNick);
					billboard.SetNick(tmpNick);

					ParkourController controller = players[i].GetComponent<ParkourController>();
					if(controller != null)
					{
						controller.nick = tmpNick;
					}

					AI botController = players[i].GetComponent<AI>();
					if(botController != null)
					{
						int tmpIndex = 0;
						for(int k=0; k<billboard.nick.Length; k++)
						{
							tmpIndex += billboard.nick[k];
						}
						tmpIndex = tmpIndex%100;

						Debug.Log(tmpIndex);

						botController.stupidity = 0;
					}
				}else{
					string tmpNick = PlayerPrefs.GetString("Player"+(i+1), nickGenerator.GetRandomNick());

					ParkourController controller = players[i].GetComponent<ParkourController>();
					if(controller != null)
					{
						controller.nick = tmpNick;
					}
				}
			}

			// -1 restores the saved camera mode. Multiplayer skips the start panel, and Play runs
			// by itself when the three-second countdown ends.
			SetCameraMode(-1);

			startPanel.gameObject.SetActive(false);
			btnCam.gameObject.SetActive(true);
			btnSpeedUp.gameObject.SetActive(true);

			StartCoroutine(CountDown(3));
		}else{
			lblCountDown.gameObject.SetActive(false);
		}

		//Single player
		if(gameType == GameType.SinglePlayer)
		{
			int currentLevel = PlayerPrefs.GetInt("Level");
			finish.gameObject.SetActive(true);
			// The finish sits at 100*level+106 and the label promises 100*level+100 m, so level 2
			// puts the finish at z 306 and shows "Run 300 m". normalSpeed falls as the level
			// rises: 10 at level 1, 4 at level 3.
			finish.transform.position = new Vector3(-8, 0, 100*currentLevel+106);
			
			lblBest.text = "Run " + (currentLevel*100+100) + " m";
			playerController.normalSpeed = 1 + 9f / currentLevel;
		}

		//FreeRun
		if(gameType == GameType.FreeRun)
		{
			int best = PlayerPrefs.GetInt("Best");
			lblBest.text = "Best result " + best + " m";
		}

        // Components are gathered in the order of players, so controllers[i] and ais[i] belong to
        // players[i].
        controllers.Clear();
        ais.Clear();
        for (int i = 0; i < players.Count; i++)
		{
			controllers.Add(players[i].GetComponent<ParkourController>());		
			ais.Add(players[i].GetComponent<AI>());
			// Lanes are 2 apart starting at x -7.5: the player runs at -7.5 and the bots at -5.5
			// and -3.5.
			controllers[i].xPos = -7.5f+i*2;
			controllers[i].transform.position =  new Vector3(controllers[i].xPos, -0.9f, 0.5f);
			controllers[i].gameController = this;
        }

		// The tutorial overrides the lane and finish set above.
		if (gameType == GameType.Tutorial)
		{
			playerController.xPos = -5.5f;
			player.transform.position =  new Vector3(playerController.xPos, -0.9f, 0.5f);
			finish.transform.position = new Vector3(-8, 0, 45);
			finish.gameObject.SetActive(true);
			lblBest.gameObject.SetActive(false);
		}
		
		int speedUps = PlayerPrefs.GetInt("SpeedUps", 0);
		lblSpeedUps.text = "x"+speedUps;

		finished = false;
		pnlExit.gameObject.SetActive(false);

		// Restart sets this flag before reloading the scene, so the reloaded scene skips the start
		// panel and begins at once.
		if(PlayerPrefs.GetInt("Restart") == 1){
			PlayerPrefs.SetInt("Restart",0);
			Play(-1);
		}
	}

	/// <summary>
	/// Answers on the exit panel: Yes leaves for scene 0, No only hides the panel.
	/// </summary>
	public void Yes()
	{
		Home();
	}
	public void No()
	{
		pnlExit.gameObject.SetActive(false);	
	}

	void Start () 
	{
		Initialize();
	}

	void Update()
	{
		if(players.Count <= 0) return;

		// Exponential average of frame time, keeping 90% of the old value each frame. At a steady
		// 0.02 s per frame it settles at 0.02 and the label reads 50.
		frameTime = 0.9f * frameTime + 0.1f * Time.deltaTime;
		int fps = (int)(1f / frameTime);
		lblFPS.text = fps.ToString();

		float minPosZ = players[0].position.z;
		float maxPosZ = players[0].position.z;
		
		for(int i=0; i<players.Count; i++)
		{
			// Inactive runners are left out of the z range and the catch-up, although players[0]
			// seeds both bounds.
			if(!players[i].gameObject.activeSelf) continue;
			
			if(players[i].position.z < minPosZ)
			{
				minPosZ = players[i].position.z;
			}
			if(players[i].position.z > maxPosZ)
			{
				maxPosZ = players[i].position.z;
			}

			// The local player is the reference for catch-up, so it is skipped here. Its null ais
			// entry is therefore never touched.
			if(players[i] == player) continue;
			
            float deltaZ = player.transform.position.z - players[i].transform.position.z;
            // A bot more than 15 behind the player gets SpeedUp by the gap and stops searching for
            // bonuses. For example, a bot 20 behind with speedUpTimer 12 gets SpeedUp(20). Within
            // 15 it goes back to highSpeed 1.32 and collects bonuses again.
            if (deltaZ > 15)
			{
                if (controllers[i].speedUpTimer <= deltaZ)
				{
                    controllers[i].SpeedUp( deltaZ);
                    controllers[i].highSpeed = 1.4f;
				}
				ais[i].searchBonuses = false;
            }
			else
			{	
	            ais[i].searchBonuses = true;	
				controllers[i].highSpeed = 1.32f;
			}			
        }

        lblDist.text = "Distance " + ((int)player.position.z).ToString() + " m";

		// More track is built once the leader comes within 100 of the end. SetMinPos receives the
		// z of the rearmost active runner.
		if(maxPosZ > lastGeneratedDist - 100)
		{
			lastGeneratedDist = generator.Generate(lastGeneratedDist);
		}

		generator.SetMinPos(minPosZ);

		// In multiplayer, Escape toggles the exit panel. Otherwise it quits before the run starts,
		// restarts when paused or after game over, and pauses during a run.
		if (Input.GetKeyDown(KeyCode.Escape)) 
		{
			if(gameType == GameType.MultyPlayer)
			{
				pnlExit.gameObject.SetActive(!pnlExit.gameObject.activeSelf);
			}else{
				if(!started)
				{
					Application.Quit();
				}else{
					if(paused || gameOver)
					{
						Restart();
					}else{
						Pause();
					}
				}
			}
		}
	}

	/// <summary>
	/// Shows s, s-1 and so on down to 1, one second apart, then starts the race in the saved camera
	/// mode. The first yield waits one frame before the label appears.
	/// </summary>
	public IEnumerator CountDown(int s)
	{
		yield return null;
		lblCountDown.gameObject.SetActive(true);
		while(s > 0)
		{
			lblCountDown.text = s.ToString();
			yield return new WaitForSeconds(1);
			s--;
		}		
		lblCountDown.gameObject.SetActive(false);

		Play(-1);
	}
	/// <summary>
	/// Multiplayer cannot restart. Other modes set the Restart flag that Initialize reads, then
	/// reload the current scene.
	/// </summary>
	public void Restart()
	{
		if(gameType == GameType.MultyPlayer)
		{
			return;
		}
		PlayerPrefs.SetInt("Restart",1);
		Application.LoadLevel(Application.loadedLevelName);
	}
	public void Home()
	{
		Application.LoadLevel(0);
	}
	public void GameOver()
	{
        // Repeated calls do nothing while the menu is up, so coins are credited once per game
        // over.
        if (gameOver)
        {
            return;
        }
		Debug.Log("GameOver");
        gameOver = true;
        int continues = playerController.continues;
		lblContinue.text = "Continue x" + continues;
        gameOverMenu.gameObject.SetActive(true);
        gamePanel.gameObject.SetActive(false);
        finishPanel.gameObject.SetActive(false);
        // The continue button shows while continues remain. Otherwise the ad button appears only
        // if uses remain.
        if(continues > 0)
		{
			btnContinue.gameObject.SetActive(true);
			btnGetContinues.gameObject.SetActive(false);
		}else{
        	btnContinue.gameObject.SetActive(false);
			if(uses > 0)
			{
				btnGetContinues.gameObject.SetActive(true);
			}
		}
		lblGameOver.gameObject.SetActive(true);
        lblPassed.gameObject.SetActive(false);
        btnNext.interactable = false;

        // FreeRun records the best distance and pays one coin per 10 m plus 5 per continue held.
        // For example, 237 m with 2 continues pays 23 + 10.
        if (gameType == GameType.FreeRun)
        {
            int dist = (int)player.transform.position.z;
            int best = PlayerPrefs.GetInt("Best");
            if(dist > best)
            {
                best = dist;
            }
            PlayerPrefs.SetInt("Best", best);

            int playerEarn = dist / 10;
            int playerBonus = 5 * playerController.continues;
            int playerBalance = PlayerPrefs.GetInt("Balance");
            playerBalance += playerEarn + playerBonus;
            PlayerPrefs.SetInt("Balance", playerBalance);

            lblEarn.text = "Earn "+playerEarn+" coins";
            lblBonus.text = "Bonus "+playerBonus+" coins";
            lblBalance.text = "Balance "+playerBalance+" coins";

            lblEarn.gameObject.SetActive(true);
            lblBonus.gameObject.SetActive(true);
            lblBalance.gameObject.SetActive(true);

            lblPlace.gameObject.SetActive(false);
            lblRating.gameObject.SetActive(false);
            lblWorldPlace.gameObject.SetActive(false);
        }

        if (gameType == GameType.SinglePlayer)
        {
            lblEarn.gameObject.SetActive(false);
            lblBonus.gameObject.SetActive(false);
            lblBalance.gameObject.SetActive(false);

            lblPlace.gameObject.SetActive(false);
            lblRating.gameObject.SetActive(false);
            lblWorldPlace.gameObject.SetActive(false);
        }
    }

	public void GetContinues()
	{
		if(uses <= 0)
			return;

		// VideoFinished is registered as the ad controller's callback before the video is
		// requested.
		AdsController.Instance().onVideoFinished = VideoFinished;
		AdsController.Instance().TryToShowVideoBanner();
	}
	public void VideoFinished()
	{
		// Adds one continue, and in FreeRun also credits 5 times the new continue count as a
		// further bonus.
		playerController.continues++;

		lblContinue.text = "Continue x" + playerController.continues;
		btnContinue.gameObject.SetActive(true);
		btnGetContinues.gameObject.SetActive(false);

		if(gameType == GameType.FreeRun)
		{
			int playerBonus = 5 * playerController.continues;
			int playerBalance = PlayerPrefs.GetInt("Balance");
			playerBalance += playerBonus;
			PlayerPrefs.SetInt("Balance", playerBalance);
			
			lblBonus.text = "Bonus "+playerBonus+" coins";
			lblBalance.text = "Balance "+playerBalance+" coins";
		}
		uses--;
	}

	public void Continue()
	{
		// In FreeRun, removes coins computed with GameOver's formula from the current distance and
		// continue count, so the next GameOver pays again. The player then resumes through
		// NextTry.
		if(gameType == GameType.FreeRun)
		{
			int dist = (int)player.transform.position.z;

			int playerEarn = dist / 10;
			int playerBonus = 5 * playerController.continues;
			int playerBalance = PlayerPrefs.GetInt("Balance");
			playerBalance -= playerEarn + playerBonus;
			PlayerPrefs.SetInt("Balance", playerBalance);
		}
		gameOver = false;
        gameOverMenu.gameObject.SetActive(false);
        finishPanel.gameObject.SetActive(false);
        gamePanel.gameObject.SetActive(true);
        playerController.NextTry();
	}

    public void PlayerFinished(ParkourController controller)
	{
        Debug.Log("Player finished"+controller.gameObject, controller.gameObject);
        // Stops the runner and places an invisible cube 0.6 below it, 2 wide and 12 long; the cube
        // keeps the collider that CreatePrimitive adds.
        controller.Stop();
		GameObject fPlane = GameObject.CreatePrimitive(PrimitiveType.Cube);
		fPlane.transform.position = controller.transform.position-new Vector3(0,0.6f,0);
		fPlane.transform.localScale = new Vector3(2,1,12);
		fPlane.GetComponent<Renderer> ().enabled = false;

		// Places follow finish order, so the first runner to arrive gets 1.
		place++;
		controller.place = place;

		if(controller.transform == player){
			ShowFinishMenu();
		}
    }

	public void ShowFinishMenu()
	{
		if(finished) return;
		finished = true;

		Debug.Log("Finish menu " + place + " " + gameType);
		// Single player marks this level as passed and unlocks the next one through "Level"+(n+1),
		// which NextLevel scans. Coins use the FreeRun formula.
		if(gameType == GameType.SinglePlayer)
		{
			int currentLevel = PlayerPrefs.GetInt("Level");
			
			PlayerPrefs.SetInt("LevelPassed"+currentLevel, 1);
			PlayerPrefs.SetInt("Level"+(currentLevel+1), 1);

			gameOver = true;
			gameOverMenu.gameObject.SetActive(true);
			gamePanel.gameObject.SetActive(false);
			finishPanel.gameObject.SetActive(false);
			btnContinue.gameObject.SetActive(false);
			
			lblGameOver.gameObject.SetActive(false);
			lblPassed.gameObject.SetActive(true);
			btnNext.interactable = true;



			int dist = (int)player.transform.position.z;
			int playerEarn = dist / 10;
			int playerBonus = 5 * playerController.continues;
			int playerBalance = PlayerPrefs.GetInt("Balance");
			playerBalance += playerEarn + playerBonus;
			PlayerPrefs.SetInt("Balance", playerBalance);
			
			lblEarn.text = "Earn "+playerEarn+" coins";
			lblBonus.text = "Bonus "+playerBonus+" coins";
			lblBalance.text = "Balance "+playerBalance+" coins";
			
			lblEarn.gameObject.SetActive(true);
			lblBonus.gameObject.SetActive(true);
			lblBalance.gameObject.SetActive(true);

		}
		
		if(gameType == GameType.MultyPlayer)
		{
			lblPlace.text = "Connecting to server...";
			lblRating.text = string.Empty;
			lblWorldPlace.text = string.Empty;

			int playerBalance = PlayerPrefs.GetInt("Balance");
			// An immediate reward of 40 minus ten per place, for example 30 for first.
			// FinishCoroutine later adds its own place reward.
			playerBalance += 40 - place*10;
			PlayerPrefs.SetInt("Balance", playerBalance);
			
			lblBalance.text = "Balance "+playerBalance+" coins";

			finishPanel.gameObject.SetActive(true);
			StartCoroutine(FinishCoroutine());
		}

		if(gameType == GameType.Tutorial)
		{
			lblPlace.text = "Good job!";
			lblRating.text = string.Empty;
			lblWorldPlace.text = string.Empty;

			finishPanel.gameObject.SetActive(true);
		}
	}

    public IEnumerator FinishCoroutine()
    {
        yield return null;

        // Only index 0, the local player, is reported.
        for (int i = 0; i < 1; i++)
        {
			ParkourController controller = players[i].GetComponent<ParkourController>();
			if(controller == null) continue;

			// A runner with no place yet is ranked by z among the three runners: 3 if it is behind
			// both others, otherwise 2.
			if(controller.place <= 0)
			{
				if(players[i].transform.position.z < players[(i+1)%3].transform.position.z && players[i].transform.position.z < players[(i+2)%3].transform.position.z)
				{
					controller.place = 3;
				}else{
					controller.place = 2;
				}
			}

			Debug.Log(controller.nick +" "+ controller.place);

            // The submitted score is (3-place)*3+1, which gives 7 for first, 4 for second and 1
            // for third. The reply is parsed as the new rating and becomes 0 if it is not a
            // number.
            string url = "http://rating.example/parkour/add-rating?name="+System.Uri.EscapeDataString(controller.nick ?? string.Empty)+"&rating="+((3-controller.place)*3+1);
            WWW www = new WWW(url);
            yield return www;

            int rating = 0;
            int.TryParse(www.text, out rating);
            www.Dispose();

            controller.rating = rating;
        }
        string userName = PlayerPrefs.GetString("Player1");
        // Asks for the world position of the nick saved as "Player1".
        WWW r = new WWW("http://rating.example/parkour/get-user-top-position?name="+System.Uri.EscapeDataString(userName ?? string.Empty));
        yield return r;

        int pos = 0;
        int.TryParse(r.text, out pos);
        r.Dispose();

        gameOverMenu.gameObject.SetActive(false);
        gamePanel.gameObject.SetActive(false);
        finishPanel.gameObject.SetActive(true);
		
		// The player's own place: the shared count moves on as bots finish during the requests.
		int place = playerController.place;
		int balance = PlayerPrefs.GetInt("Balance");
		// Pays 10 for each place above third: 20 for first, 10 for second, nothing for third. Only
		// first place shows the amount.
		int earn = (3-place)*10;
		if(earn < 0)
			earn = 0;
		balance += earn;
		PlayerPrefs.SetInt("Balance", balance);

		string strPlace = place.ToString();
		if(place == 1)
			strPlace +="st ("+earn+"c)";
		if(place == 2)
			strPlace +="nd";
		if(place == 3)
			strPlace +="rd";

		lblPlace.text = "You are " + strPlace;
        lblRating.text = "Your rating is " + playerController.rating;
        lblWorldPlace.text = "World place "+ pos;
    }
	public void NextLevel()
	{
		if(gameType != GameType.SinglePlayer)
			return;

		int currentLevel = 1;
        // Finds the first unset "Level"+i key from 1, as level 0 is always open; the level before
        // it is the highest unlocked and is loaded next.
        while (PlayerPrefs.GetInt("Level" + currentLevel, 0) != 0)
        {
            currentLevel++;
        }
        currentLevel--;
        PlayerPrefs.SetInt("Level", currentLevel);
        // Reloads the scene so that Initialize builds the newly stored level.
        Application.LoadLevel(Application.loadedLevel);
	}
	public void Play(int mode=0)
	{
		// A call without an argument forces first person (mode 0); -1 keeps the saved mode.
		SetCameraMode(mode);
		if(gameType == GameType.Tutorial)
		{
			tutorialPanel.gameObject.SetActive (true);
		}
		else
		{
			gamePanel.gameObject.SetActive (true);
		}
		startPanel.gameObject.SetActive(false);
		// Starts every runner, bots included.
		for(int i=0; i<controllers.Count; i++)
		{
			if(controllers[i] != null)
				controllers[i].Run();
		}
		started = true;
	}
	
	public void SetCameraMode(int mode = -1)
	{
		// The chosen mode is saved. 0 is first person and any other value is third person. The
		// button for switching to the other mode is shown, one audio listener stays enabled, and
		// the billboards face the active camera.
		if(mode == -1)
		{
			mode = PlayerPrefs.GetInt("CameraMode", 0);	
		}
		
		PlayerPrefs.SetInt("CameraMode", mode);
		if(mode == 0)
		{
			btnCam0.gameObject.SetActive(false);
			btnCam1.gameObject.SetActive(true);
			
			camera1st.enabled = true;
			camera3rd.enabled = false;
			camera1st.rect = new Rect(0,0,1,1);
			camera1st.GetComponent<AudioListener>().enabled = true;
			camera3rd.GetComponent<AudioListener>().enabled = false;

			cam = camera1st;
		}else{
			btnCam0.gameObject.SetActive(true);
			btnCam1.gameObject.SetActive(false);

			camera1st.enabled = false;
			camera3rd.enabled = true;
			camera3rd.rect = new Rect(0,0,1,1);
			camera1st.GetComponent<AudioListener>().enabled = false;
			camera3rd.GetComponent<AudioListener>().enabled = true;

			cam = camera3rd;
		}
		for(int i=0; i<players.Count; i++)
		{
			NickBilboard billboard = players[i].GetComponentInChildren<NickBilboard>();
			if(billboard != null)
			{
				billboard.SetCamera(cam);
			}
		}
	}
	public void ChangeCameraMode()
	{
		int mode = PlayerPrefs.GetInt("CameraMode", 0);
		// Alternates between 0 and 1.
		mode = (mode+1)%2;
		SetCameraMode(mode);
	}

	public void Pause()
	{
		// Multiplayer never stops time; the button toggles the exit panel instead. In other modes
		// a timeScale of 0 freezes scaled time.
		if(gameType == GameType.MultyPlayer)
		{
			pnlExit.gameObject.SetActive(!pnlExit.gameObject.activeSelf);
		}else{
			paused = !paused;
			if(paused)
			{
				Time.timeScale = 0;
				pausePanel.gameObject.SetActive(true);
			}else{
				Time.timeScale = 1;
				pausePanel.gameObject.SetActive(false);
			}
		}
	}
	public void ShowBests()
	{
		pnlBests.gameObject.SetActive(true);
	}

	public void SpeedUp()
	{
		// Spends one stored speed-up, if there is one, on SpeedUp(7) for the player.
		int speedUps = PlayerPrefs.GetInt("SpeedUps", 0);
		if(speedUps <= 0)
			return;
		
		speedUps--;
		PlayerPrefs.SetInt("SpeedUps", speedUps);
		lblSpeedUps.text = "x"+speedUps;
	
		playerController.SpeedUp(7);
	}
}
