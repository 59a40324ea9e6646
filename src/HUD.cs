using UnityEngine;
using UnityEngine.UI;

public class HUD : MonoBehaviour {

    public static HUD main;


    // Animators
    public Animator taskAnimator, statsTableAnimator, controllsAnimator; // Animators for UI elements

    // references
    public GameObject jumpButton; // reference to jump button

    // Texts
    public Text taskText; // text of task that player need to complete
    public Text taskRewardText; // textfield for text with reward for complteting task
    public Text coinsText; // coins counter
    public Text backflipsCounter, frontflipsCounter, airTimeCounter, scoreCounter; // text of statsTable

    // pref
    public Transform textMessagePrefab; // prefab for text message in world position

    private void Awake()
    {
        // Last instance to wake becomes the shared reference; with two HUDs in a scene only the
        // later one is reachable through main.
        main = this;
    }

    private void Start()
    {
        ShowControlls(true);
    }

    public void SetCoins(int value)
    {
        // Coins are shown with dot-separated thousands, e.g. 1234567 becomes "1.234.567 $".
        coinsText.text = LanguagesManager.main.SetUpCoinsText(value) + " $";
    }

    /// <summary>
    /// Show goal
    /// </summary>
    /// <param name="text"> goal</param>
    /// <param name="reward"> reward for this goal</param>
    public void ShowTask(string text, string reward)
    {
        taskText.text = text;
        taskRewardText.text = reward;
        taskAnimator.Play("bannerTop");
    }

    /// <summary>
    /// Set stats table values for end of the jump
    /// </summary>
    /// <param name="backflips"> Backflips text</param>
    /// <param name="frontflips"> Frontflips text</param>
    /// <param name="airtime"> Air time text</param>
    /// <param name="score"> Score text</param>
    public void SetStatsTableValues(string backflips, string frontflips, string airtime, string score)
    {
        backflipsCounter.text = backflips;
        frontflipsCounter.text = frontflips;
        airTimeCounter.text = airtime;
        scoreCounter.text = score;
    }

    /// <summary>
    /// Show stats table
    /// </summary>
    /// <param name="show"></param>
    public void ShowStatsTable(bool show)
    {
        if (show)
        {
            statsTableAnimator.Play("statsTableAppear");
        }
        else
        {
            statsTableAnimator.Play("statsTableDisappear");
        }   
    }

    /// <summary>
    /// Inimate text of reward when goal is complete
    /// </summary>
    public void AnimateRewardText()
    {
        // Unlike the level-mode HUD, completing a task here also plays the buy sound.
        Game.main.PlaySound(ref Game.main.buySound, 1f, 1.2f);
        taskAnimator.Play("completeChallengeText");
    }

    /// <summary>
    /// Show controlls
    /// </summary>
    /// <param name="show"></param>
    public void ShowControlls(bool show)
    {
        if(show)
        {
            controllsAnimator.Play("controllsShow");
        }
        else
        {
            controllsAnimator.Play("controllsHide");
        }
    }

    /// <summary>
    /// Method that show some text in world position
    /// </summary>
    public void ShowTextInWorldPos(Vector3 position, string text)
    {
        // Spawned at the origin first; its real screen position is set below, after it is parented
        // to this canvas.
        Transform textMessage = Instantiate(textMessagePrefab, Vector3.zero, Quaternion.identity);

        textMessage.GetComponent<Text>().text = text;
        // Parenting under the HUD is what makes the Text render on the canvas; without it the
        // message would sit outside any canvas.
        textMessage.SetParent(transform);
        // Converts the world point to pixels with the main camera, so a scene without a camera
        // tagged MainCamera throws here.
        textMessage.GetComponent<RectTransform>().position = Camera.main.WorldToScreenPoint(position);
        // Sibling index 0 draws the message behind every other HUD element, so buttons and tables
        // stay on top of it.
        textMessage.SetSiblingIndex(0);

        // The message removes itself after 1.33 seconds; callers never need to destroy it.
        Destroy(textMessage.gameObject, 1.33f);
    }

}
