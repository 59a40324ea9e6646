using UnityEngine;
using UnityEngine.UI;

public class HUD_LM : MonoBehaviour
{

    public static HUD_LM main;

    // Animators
    public Animator taskAnimator, statsTableAnimator, winScreenAnimator, looseScreenAnimator, controllsAnimator; // Animators for UI elements

    // references
    public GameObject jumpButton; // reference to jump button

    // Texts
    public Text taskText; // text of task that player need to complete
    public Text taskRewardText; // textfield for text with reward for complteting task
    public Text coinsText; // coins counter

    // Win or Loose
    public GameObject winGroup, looseGroup, nextLevelButton;

    // Level Elements
    public Text backflipsCounter, frontflipsCounter, airTimeCounter, scoreCounter; // text of statsTable

    // pref
    public Transform textMessagePrefab; // prefab for text message in world position
    private void Awake()
    {
        // Last instance to wake becomes the shared reference used by other scripts.
        main = this;
    }

    private void Start()
    {
        // Runs in Start, after every Awake, so the animators and LanguagesManager.main are
        // assigned by then.
        ShowControlls(true);
        // The banner plays with whatever task text is already in the scene; nothing here sets the
        // text.
        ShowTask();
    }

    public void SetCoins(int value)
    {
        // Only the exact name "english" gets the English suffix; every other language, including
        // an unknown one, gets the Russian word.
        coinsText.text = value + (LanguagesManager.main.currentLanguage.languageName == "english" ? " coins" : " монет");
    }

    public void ShowTask()
    {
        taskAnimator.Play("bannerTop");
    }

    public void ShowWinScreen(bool show)
    {
        if (show)
        {
            // Win and lose screens reuse the stats table clip names, so each screen's animator
            // needs states with exactly these names.
            winScreenAnimator.Play("statsTableAppear");
        }
        else
        {
            winScreenAnimator.Play("statsTableDisappear");
        }
    }

    public void ShowLooseScreen(bool show)
    {
        if (show)
        {
            looseScreenAnimator.Play("statsTableAppear");
        }
        else
        {
            looseScreenAnimator.Play("statsTableDisappear");
        }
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
        taskAnimator.Play("completeChallengeText");
    }

    /// <summary>
    /// Show controlls
    /// </summary>
    /// <param name="show"></param>
    public void ShowControlls(bool show)
    {
        if (show)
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
        Transform textMessage = Instantiate(textMessagePrefab, Vector3.zero, Quaternion.identity);

        textMessage.GetComponent<Text>().text = text;
        textMessage.SetParent(transform);
        // Needs a camera tagged MainCamera; the screen point puts the message where the world
        // event happened.
        textMessage.GetComponent<RectTransform>().position = Camera.main.WorldToScreenPoint(position);
        // Index 0 keeps the message behind the win, lose and stats panels.
        textMessage.SetSiblingIndex(0);

        // Destroyed after 1.33 seconds with no further action needed.
        Destroy(textMessage.gameObject, 1.33f);
    }
}
