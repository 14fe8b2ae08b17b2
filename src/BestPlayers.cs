/*
 * Fills a leaderboard panel from the server each time the panel is enabled. Show blanks the rows
 * and starts ShowCoroutine, which requests the top list, then the player's position, then the
 * rating, one after another. Rows are filled from the parsed list up to the number of labels, and
 * the player's own line only when a position above zero came back.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using SimpleJSON;

public class BestPlayers : MonoBehaviour {

    public Text[] places;
    public Text yourPlace;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void OnEnable()
    {
        Show();
    }

    public void Show()
    {
        for (int i = 0; i < places.Length; i++)
            places[i].text = string.Empty;

        yourPlace.text = "Connecting to server";
        StartCoroutine(ShowCoroutine());
    }

    public IEnumerator ShowCoroutine()
    {
        Debug.Log("ShowCoroutine");

        WWW www = new WWW("http://parkour-api.example/parkour/get-top");

        yield return www;

        Debug.Log(www.text);
        JSONNode topList = JSON.Parse(www.text);
        www.Dispose();
        string nick = PlayerPrefs.GetString("Nickname");

        www = new WWW("http://parkour-api.example/parkour/get-user-top-position?name=" + WWW.EscapeURL(nick));

        yield return www;

        // TryParse writes 0 on failure, so an unreadable reply leaves place at 0 and the own line
        // keeps its connecting text.
        int place = -1;
        int.TryParse(www.text, out place);
        www.Dispose();

        www = new WWW("http://parkour-api.example/parkour/get-rating?name=" + WWW.EscapeURL(nick));

        yield return www;


        int rating = 0;
        int.TryParse(www.text, out rating);
        www.Dispose();

        // A null parse of the top list counts as a connection problem even if the later requests
        // succeeded.
        if (topList != null)
        {
            for (int i = 0; i < topList.Count && i < places.Length; i++)
            {
                string nm = topList[i]["name"].Value.Replace("\n", string.Empty);
                places[i].text = (i + 1) + ". " + nm + "    " + topList[i]["rating"].Value;
            }

            if (place > 0)
            {
                yourPlace.text = place + ". " + nick + "    " + rating;
            }

            Debug.Log("Your place " + place + " " + nick + " " + rating);
        }
        else
        {
            yourPlace.text = "Connection problem";
        }
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }
}
