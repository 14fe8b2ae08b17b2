// The start: scene 0, the menu, wired as the scene would wire it.
using UnityEngine;
using UnityEngine.UI;
using static Parts;

/// <summary>
/// Builds the menu scene: a FirstScene whose fields are filled with blank labels, panels and
/// buttons under one canvas.
/// </summary>
public static class MenuScene
{
    public static void Build()
    {
        var scene = Add<FirstScene>("FirstScene");
        var canvas = Panel("Canvas");
        scene.nickDB = Add<GMANickDB>("NickDB");
        scene.nick = Panel("Nickname", canvas).gameObject.AddComponent<GMAInputField>();
        scene.nick.label = Label("lblNickname", scene.nick.transform);
        // The nick field hands itself back to this FirstScene's Validate when an edit ends, which
        // is how Commands' name command reaches it.
        scene.nick.validator = scene;
        scene.lblCaution = Label("lblCaution", canvas);
        scene.lblBest = Label("lblBest", canvas);
        scene.lblBalance = Label("lblBalance", canvas);
        scene.lblSpeedUps = Label("lblSpeedUps", canvas);
        scene.characters = new Animator[3];
        for (int i = 0; i < scene.characters.Length; i++)
        {
            scene.characters[i] = Add<Animator>("Character" + i);
        }
        scene.imgCloseIcon = Panel("imgCloseIcon", canvas).gameObject;
        scene.lblPrice = Label("lblPrice", canvas);
        scene.btnBuy = Button("btnBuy", canvas, "Buy");
        // The three mode buttons keep this order in the array. Each registers its method, so
        // Commands refuses MultyPlayer, SinglePlayer or FreeRun unless that button is shown and
        // interactable.
        scene.buttons = new[] { Button("btnMultyPlayer", canvas, "MultyPlayer"), Button("btnSinglePlayer", canvas, "SinglePlayer"), Button("btnFreeRun", canvas, "FreeRun") };
        scene.pnlLevelSelect = Panel("pnlLevelSelect", canvas);
        scene.pnlBests = Bests(canvas);

        scene.pnlLoading = Panel("pnlLoading", canvas);
        scene.lblPlayers = Label("lblPlayers", scene.pnlLoading);
        scene.lblStarting = Label("lblStarting", scene.pnlLoading);
        scene.lblPlayer1 = Label("lblPlayer1", scene.pnlLoading);
        scene.lblPlayer2 = Label("lblPlayer2", scene.pnlLoading);
        scene.lblPlayer3 = Label("lblPlayer3", scene.pnlLoading);
        scene.lblRating1 = Label("lblRating1", scene.pnlLoading);
        scene.lblRating2 = Label("lblRating2", scene.pnlLoading);
        scene.lblRating3 = Label("lblRating3", scene.pnlLoading);
    }

    /// <summary>
    /// The best players' panel, hidden until it is opened; both scenes have one.
    /// </summary>
    public static RectTransform Bests(Transform canvas)
    {
        // Only the panel is made inactive; its labels are made active but stay hidden with it.
        var panel = Panel("pnlBests", canvas, false);
        var bests = panel.gameObject.AddComponent<BestPlayers>();
        // There are ten place labels, lblBest1 to lblBest10, so places[0] is named lblBest1.
        bests.places = new Text[10];
        for (int i = 0; i < bests.places.Length; i++)
        {
            bests.places[i] = Label("lblBest" + (i + 1), panel);
        }
        bests.yourPlace = Label("lblYourPlace", panel);
        return panel;
    }
}
