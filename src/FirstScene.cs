/*
 * Runs the main menu. On the first launch it sends the player to the tutorial; a missing nickname
 * is created on the server; the menu then shows the best result, balance, speed-up count and a
 * character preview. Prev, Next, CheckCaracter and Buy share the character index and the Balance
 * and Character<n> keys. Each mode button saves Character, Skin and GameType in PlayerPrefs for
 * the game scene before loading it. Multiplayer first runs a staged lobby that fills two opponents
 * from the server or the nick list, while Update animates the lobby label from str.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using SimpleJSON;

public class FirstScene : MonoBehaviour {

    public RectTransform pnlLoading;
    public GMANickDB nickDB;
    public Text lblCaution;
    public GMAInputField nick;
    public Text lblBest;
    public Text lblBalance;
    public Animator[] characters;
    private int character;
    public RectTransform pnlLevelSelect;
    public RectTransform pnlBests;
    public Button[] buttons;
    public GameObject imgCloseIcon;
    public Text lblPrice;
    public Button btnBuy;
    public Text lblSpeedUps;
    /// <summary>
    /// n is the dot count, 0 to 3, and t the seconds since the last dot, both for the lobby label.
    /// </summary>
    private int n;
    private float t;
    public Text lblPlayers;
    public Text lblStarting;
    public Text lblPlayer1;
    public Text lblPlayer2;
    public Text lblPlayer3;
    public Text lblRating1;
    public Text lblRating2;
    public Text lblRating3;
    /// <summary>
    /// Lobby text without dots; Update appends them once a second.
    /// </summary>
    private string str = "Players 1/3";

    void Awake()
    {
        int passed = PlayerPrefs.GetInt("TutorialPassed");
        // The flag is saved before scene 1 loads, so later launches skip this branch.
        if (passed != 1)
        {
            PlayerPrefs.SetInt("Character", 0);
            PlayerPrefs.SetInt("Skin", 0);
            PlayerPrefs.SetString("GameType", "Tutorial");
            PlayerPrefs.SetInt("TutorialPassed", 1);
            PlayerPrefs.Save();
            Application.LoadLevel(1);
            return;
        }
    }

	// Use this for initialization
	void Start() {
        // Restores normal time flow for the menu.
        Time.timeScale = 1;

        nick.SetVal(string.Empty);
        pnlLoading.gameObject.SetActive(false);
        pnlLevelSelect.gameObject.SetActive(false);
        pnlBests.gameObject.SetActive(false);
        lblCaution.gameObject.SetActive(false);

        // A missing nickname is created on the server first, and MainMenu runs when that request
        // ends.
        if (PlayerPrefs.GetString("Nickname", string.Empty) == string.Empty)
        {
            StartCoroutine(GenerateName());
        }
        else
        {
            MainMenu();
        }
	}

    public IEnumerator GenerateName()
    {
        Debug.Log("Generating name");
        // Random.Range with ints excludes the upper bound, so the suffix runs from 1000 to 99999.
        string nick = "Player" + Random.Range(1000, 100000);
        WWW www = new WWW("http://parkour-api.example/parkour/create?name=" + nick);
        yield return www;

        // A failed request saves no name, so that the next start asks again.
        nick = string.IsNullOrEmpty(www.error) ? www.text : string.Empty;
        www.Dispose();
        // The reply is stored rather than the requested name, so the server may assign a different
        // one.
        PlayerPrefs.SetString("Nickname", nick);

        MainMenu();
    }

    public void MainMenu()
    {
        PlayerPrefs.SetInt("Restart", 0);

        // The default applies only when the key was never saved; an empty name saved after a
        // failed request shows as empty, which Validate reads as a network problem.
        string nm = PlayerPrefs.GetString("Nickname", "Player7777");
        Debug.Log("Stored name " + nm);
        nick.SetVal(nm);    

        pnlLoading.gameObject.SetActive(false);
        pnlLevelSelect.gameObject.SetActive(false);
        pnlBests.gameObject.SetActive(false);
        lblCaution.gameObject.SetActive(false);

        int best = PlayerPrefs.GetInt("Best");
        lblBest.text = "Best free run result " + best + " m";
        lblBalance.text = "Balance " + PlayerPrefs.GetInt("Balance") + " c";
        character = PlayerPrefs.GetInt("Character");
        for (int i = 0; i < characters.Length; i++)
        {
            characters[i].gameObject.SetActive(false);
        }
        // A saved index past the end of the array shows no preview.
        if(character < characters.Length)
        {
            characters[character].gameObject.SetActive(true);
            characters[character].Play("Idle");
        }

        int speedups = PlayerPrefs.GetInt("SpeedUps", 0);
        lblSpeedUps.text = "x" + speedups;

        CheckCaracter(character);
    }

    public void GetSpeedUp()
    {
        // The reward handler is set before the video is requested, so the speed-up is granted by
        // DoGetSpeedUp through onVideoFinished, not here.
        AdsController.Instance().onVideoFinished = DoGetSpeedUp;
        AdsController.Instance().TryToShowVideoBanner();
        
    }

    private void DoGetSpeedUp()
    {
        int speedups = PlayerPrefs.GetInt("SpeedUps", 0);
        speedups++;
        PlayerPrefs.SetInt("SpeedUps", speedups);
        lblSpeedUps.text = "x" + speedups;
    }

    public bool CharacterAvailable(int ch)
    {
        // Character 0 is always free; any other character needs a Character<n> key equal to 1,
        // which OpenCharacter writes.
        if (ch == 0) return true;
        return PlayerPrefs.GetInt("Character" + ch, 0) == 1;
    }

    public void OpenCharacter(int ch)
    {
        
        PlayerPrefs.SetInt("Character" + ch, 1);
        PlayerPrefs.SetInt("Skin", character);
    }

    public void CheckCaracter(int ch)
    {
        // A locked character disables the mode buttons and shows the lock icon. The buy button is
        // enabled when the balance covers 100 per index, so character 3 needs 300.
        if (!CharacterAvailable(ch))
        {
            imgCloseIcon.gameObject.SetActive(true);
            for (int i = 0; i < buttons.Length; i++)
            {
                buttons[i].interactable = false;
            }
            int balance = PlayerPrefs.GetInt("Balance");
            if (balance >= character * 100)
            {
                btnBuy.interactable = true;
            }
            else
            {
                btnBuy.interactable = false;
            }

            lblPrice.text = "Buy " + ch * 100 + " c";
        }
        else
        {
            imgCloseIcon.gameObject.SetActive(false);
            for (int i = 0; i < buttons.Length; i++)
            {
                buttons[i].interactable = true;
            }
            btnBuy.interactable = false;
            lblPrice.text = "Ok";
        }
    }

	// Update is called once per frame
	void Update () {
        // Each second adds one dot, cycling "Players 1/3", then one, two and three dots, then back
        // to none.
        t += Time.deltaTime;

        if(t >= 1)
        {
            n = (n + 1) % 4;
            t = 0;
                        
            lblPlayers.text = str;
            for(int i = 0; i < n; i++)
            {
                lblPlayers.text += ".";
            }
        }

	}

    public void LaunchLevel(string l)
    {
		Application.LoadLevel(l);
    }

    public void MultyPlayer()
    {
        // The chosen index is saved as both Character and Skin before any mode starts.
        PlayerPrefs.SetInt("Character", character);

        PlayerPrefs.SetInt("Skin", character);

        for (int i = 0; i < characters.Length; i++)
        {
            characters[i].gameObject.SetActive(false);
        }

        
        // Restarts the dot cycle for the lobby label.
        n = 0;
        PlayerPrefs.SetString("GameType", "MultyPlayer");
        PlayerPrefs.Save();
        pnlLoading.gameObject.SetActive(true);
        lblPlayers.gameObject.SetActive(true);
        lblStarting.gameObject.SetActive(false);
        
        StartCoroutine(SearchingOtherPlayers());
    }

    public void SinglePlayer()
    {
        PlayerPrefs.SetInt("Character", character);

        PlayerPrefs.SetInt("Skin", character);

        // Single player opens the level panel; the scene loads later through SelectLevel.
        pnlLevelSelect.gameObject.SetActive(true);
        for (int i = 0; i < characters.Length; i++)
        {
            characters[i].gameObject.SetActive(false);
        }
        PlayerPrefs.SetString("GameType", "SinglePlayer");
        PlayerPrefs.Save();
        
    }

    public void SelectLevel(int l)
    {
        // Level is saved for the game scene before it loads.
        PlayerPrefs.SetInt("Level", l);
        Application.LoadLevel("Game2");
    }

    public void FreeRun()
    {
        PlayerPrefs.SetInt("Character", character);

        PlayerPrefs.SetInt("Skin", character);

        PlayerPrefs.SetString("GameType", "FreeRun");
        PlayerPrefs.Save();
        Application.LoadLevel("Game2");
    }

    public void Tutorial()
    {
        PlayerPrefs.SetInt("Character", character);

        PlayerPrefs.SetInt("Skin", character);

        PlayerPrefs.SetString("GameType", "Tutorial");
        PlayerPrefs.Save();
        Application.LoadLevel("Game2");
    }


    public IEnumerator SearchingOtherPlayers()
    {
        // Waits one frame before the first request.
        yield return null;

        str = "Players 1/3";
        lblPlayer1.text = string.Empty;
        lblPlayer2.text = string.Empty;
        lblPlayer3.text = string.Empty;

        lblRating1.text = string.Empty;
        lblRating2.text = string.Empty;
        lblRating3.text = string.Empty;

        string name1 = PlayerPrefs.GetString("Nickname");
        WWW www = new WWW("http://parkour-api.example/parkour/get-rating?name=" + WWW.EscapeURL(name1));
        yield return www;
        int rating1 = 0;
        // An unreadable rating reply counts as 0.
        int.TryParse(www.text, out rating1);
        www.Dispose();
        
        lblPlayer1.text = name1;
        lblRating1.text = rating1.ToString();


        string name2;
        int rating2;
        // The server may hold no other player: after ten repeats, the nick list gives one.
        int tries = 0;
        do
        {
            // The previous request is released before each new one.
            www.Dispose();
            www = new WWW("http://parkour-api.example/parkour/get-random");

            yield return www;

            JSONNode json = JSON.Parse(www.text);

            // The post-increment counts only replies that parse. The first ten come from the
            // server; from the eleventh on, the name comes from nickDB with a random rating below
            // 1000. The loop ends once the name differs from the player's.
            if (json != null && tries++ < 10)
            {
                name2 = json["name"].Value.Replace("\n", string.Empty);
                rating2 = json["rating"].AsInt;
            }
            else
            {
                name2 = nickDB.GetRandomNick();
                rating2 = Random.Range(0, 1000);
            }
        } while (name2 == name1);
        www.Dispose();

        string name3;
        int rating3;
        tries = 0;

        do
        {
            www.Dispose();
            www = new WWW("http://parkour-api.example/parkour/get-random");

            yield return www;

            JSONNode json = JSON.Parse(www.text);

            // The third name must differ from both others; the counter was reset, so it gets ten
            // server tries of its own.
            if (json != null && tries++ < 10)
            {
                name3 = json["name"].Value.Replace("\n", string.Empty);
                rating3 = json["rating"].AsInt;
            }
            else
            {
                name3 = nickDB.GetRandomNick();
                rating3 = Random.Range(0, 1000);
            }
        } while (name3 == name1 || name3 == name2);
        www.Dispose();

        // Opponents appear one at a time after random waits of 1 to 5 seconds, and the new str
        // reaches the label on Update's next one-second tick.
        yield return new WaitForSeconds(Random.Range(1f, 5f));

        str = "Players 2/3";
        lblPlayer2.text = name2;
        lblRating2.text = rating2.ToString();

        yield return new WaitForSeconds(Random.Range(1f, 5f));
        str = "Players 3/3";
        lblPlayer3.text = name3;
        lblRating3.text = rating3.ToString();

        yield return new WaitForSeconds(1);
        lblStarting.gameObject.SetActive(true);

        yield return new WaitForSeconds(1);

        // The three names are saved for the game scene.
        PlayerPrefs.SetString("Player1", name1);
        PlayerPrefs.SetString("Player2", name2);
        PlayerPrefs.SetString("Player3", name3);
        Application.LoadLevel("Game2");
    }

    public void Validate(object data)
    {
        Debug.Log("Renaming");
        // Only input-field events are handled; any other data is ignored.
        if (data is GMAInputField)
        {
            GMAInputField name = (GMAInputField)data;

            string myname = PlayerPrefs.GetString("Nickname");
            // An empty stored name means the name was never created, so no rename is sent.
            if(myname == string.Empty)
            {
                lblCaution.gameObject.SetActive(true);
                lblCaution.text = "Network problem";
                return;
            }

            string curName = name.value;

            // An unchanged name needs no request.
            if (curName == myname)
            {
                lblCaution.gameObject.SetActive(false);
                return;
            }


            lblCaution.gameObject.SetActive(true);
            lblCaution.text = "Check name";
            StartCoroutine(ValidateCoroutine(name));
        }
    }

    public IEnumerator ValidateCoroutine(GMAInputField inp)
    {
        string oldName = PlayerPrefs.GetString("Nickname");
        string newName = inp.value;
        WWW www = new WWW("http://parkour-api.example/parkour/change-name?name=" + WWW.EscapeURL(oldName) + "&newName=" + WWW.EscapeURL(newName));

        yield return www;

        // A failed request keeps the saved name.
        if (!string.IsNullOrEmpty(www.error))
        {
            www.Dispose();
            inp.SetVal(oldName);
            lblCaution.text = "Network problem";
            yield break;
        }

        string resultName = www.text;
        www.Dispose();

        // The server replies with the name it actually assigned; a different reply means the
        // requested name was taken, and the field shows the replacement.
        if (resultName != newName)
        {
            inp.SetVal(resultName);
            lblCaution.gameObject.SetActive(true);
            lblCaution.text = "Name " + newName + " exists. Name changed to " + resultName;
        }
        else
        {
            lblCaution.gameObject.SetActive(false);
        }

        // Saved after the check, so on success the stored name matches the server's reply.
        PlayerPrefs.SetString("Nickname", resultName);
    }

    public void Prev()
    {
        // Adding Length before subtracting keeps the index non-negative: with 4 characters, 0 goes
        // to (0 + 3) % 4 = 3.
        character = (character + characters.Length - 1) % characters.Length;

        for (int i = 0; i < characters.Length; i++)
        {
            characters[i].gameObject.SetActive(false);
        }
        if (character < characters.Length)
        {
            characters[character].gameObject.SetActive(true);
            characters[character].Play("Idle");
        }

        CheckCaracter(character);
    }

    public void Next()
    {
        // Wraps to 0 after the last character.
        character = (character + 1) % characters.Length;

        for (int i = 0; i < characters.Length; i++)
        {
            characters[i].gameObject.SetActive(false);
        }
        if (character < characters.Length)
        {
            characters[character].gameObject.SetActive(true);
            characters[character].Play("Idle");
        }

        CheckCaracter(character);
    }

    public void Buy()
    {
        int balance = PlayerPrefs.GetInt("Balance");
        // Same price rule as CheckCaracter; a purchase writes Character<n> and then refreshes the
        // lock state.
        if (balance >= character * 100)
        {
            balance -= character * 100;
            PlayerPrefs.SetInt("Balance", balance);
            lblBalance.text = "Balance " + balance + " c";
            OpenCharacter(character);
            CheckCaracter(character);
        }

    }

    public void ShowBests()
    {
        // The preview model is hidden while the best players panel is open, and HideBests shows it
        // again.
        pnlBests.gameObject.SetActive(true);
        if (character < characters.Length)
        {
            characters[character].gameObject.SetActive(false);
        }
    }

    public void HideBests()
    {
        pnlBests.gameObject.SetActive(false);
        if (character < characters.Length)
        {
            characters[character].gameObject.SetActive(true);
        }
    }
}
