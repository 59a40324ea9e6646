/*
 * Runs the main menu. On Start it loads the coin count and sandbox level unlock flags from
 * PlayerPrefs and resets the saved position index. It also creates the Translator,
 * AdvertismentManager and Challenger objects once and keeps them across scene loads. Public
 * methods play menu animations, enable level buttons up to the saved maximum opened level, buy or
 * enter sandbox levels and change the language. Coins and unlock flags live in fields mirrored to
 * the PlayerPrefs keys "coins" and "level"+index; a purchase writes both and saves.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MenuManager : MonoBehaviour
{
    public Text coinsText;
    public Animator mainMenuAnimator;

    public int coins;

    /// <summary>
    /// Price and unlock state for one sandbox level; LoadStats overwrites opened from PlayerPrefs,
    /// so the Inspector value for opened does not last.
    /// </summary>
    [System.Serializable]
    public class Level
    {
        public int cost;
        public bool opened;
    }

    public Level[] levels;

    /// <summary>
    /// levelButtons is indexed like levels, and child 1 of each button is shown while that level is
    /// locked; levelButtonsLM is enabled in ShowLevelMenu.
    /// </summary>
    public GameObject[] levelButtons, levelButtonsLM;

    public Transform _translator, _challenger, _admanager;

    public Color openedLevelButtonColor, closedLevelButtonColor;

    private AudioSource audioSource;
    public AudioClip buySound;

    // Start is called before the first frame update
    void Start()
    {
        LoadStats();
        // Each persistent object is created only when one with that name is missing, so returning
        // to the menu does not duplicate it; the rename drops Unity's "(Clone)" suffix so later
        // Find calls match.
        if(GameObject.Find("Translator"))
        {
            
        }else
        {
            Transform tr = Instantiate(_translator, Vector3.zero, Quaternion.identity);
            tr.gameObject.name = "Translator";
            DontDestroyOnLoad(tr.gameObject);
        }

        if (GameObject.Find("AdvertismentManager"))
        {
            
        }else
        {
            Transform tr = Instantiate(_admanager, Vector3.zero, Quaternion.identity);
            tr.gameObject.name = "AdvertismentManager";
            DontDestroyOnLoad(tr.gameObject);
        }

        if (GameObject.Find("Challenger"))
        {
            
        }else
        {
            Transform tr = Instantiate(_challenger, Vector3.zero, Quaternion.identity);
            tr.gameObject.name = "Challenger";
            DontDestroyOnLoad(tr.gameObject);
        }
    }

    //Загрузка статистики. Все ходят по монетам, уровням и т.д.
    void LoadStats()
    {
        // Resets the index that PositionManager reads on Start, so the next level begins at its
        // first position.
        PlayerPrefs.SetInt("positionID", 0);
        coins = PlayerPrefs.GetInt("coins");
        audioSource = GetComponent<AudioSource>();

        for (int i = 0; i < levels.Length; i++)
        {
            // Only a stored 1 counts as unlocked; a missing key defaults to locked.
            levels[i].opened = PlayerPrefs.GetInt("level" + i, 0) == 1;
        }

        // The first level is unlocked regardless of saved data, and this is not written back to
        // PlayerPrefs.
        levels[0].opened = true;

        SetCoins(coins);
    }

    public void ShowLevelMenu()
    {
        levelButtonsLM[0].GetComponent<Button>().interactable = true;

        // Enables buttons 1 through maxOpenedLevel inclusive; for example, 3 enables indices 1, 2
        // and 3, and indices past the array end are skipped; buttons are never disabled here.
        for (int i = 1; i < PlayerPrefs.GetInt("maxOpenedLevel", 0) + 1; i++)
        {
            if (i < levelButtonsLM.Length)
            {
                levelButtonsLM[i].GetComponent<Button>().interactable = true;
            }
        }

        mainMenuAnimator.Play("menuShowLevels");
    }

    public void BackFromLevelMenu()
    {
        mainMenuAnimator.Play("hideShowLevels");
    }

    public void ShowSandboxMenu()
    {
        mainMenuAnimator.Play("showSandbox");

        for (int i = 0; i < levelButtons.Length; i++)
        {
            // levelButtons must not be longer than levels, or this indexing fails.
            levelButtons[i].transform.GetChild(1).gameObject.SetActive(!levels[i].opened);
        }
    }

    public void BackSandboxMenu()
    {
        mainMenuAnimator.Play("hideSandbox");
    }

    //Устанавливает количество монет
    public void SetCoins(int value)
    {
        // For example, 1234567 is shown as "1.234.567 $".
        coinsText.text = SetUpCoinsText(value) + " $";
    }

    //Пользовательская установка языка
    public void UISetLanguage(string languageName)
    {
        // Depends on the Translator object that Start guarantees exists.
        GameObject.Find("Translator").GetComponent<LanguagesManager>().SetLanguage(languageName);
    }

    public void BuySandboxLevel(int levelID)
    {
        // A locked level is bought if affordable, and nothing happens otherwise; an unlocked level
        // loads the scene "SandboxLevel"+levelID.
        if (levels[levelID].opened == false)
        {
            if(coins >= levels[levelID].cost)
            {
                audioSource.PlayOneShot(buySound);

                //Снятие монет
                coins -= levels[levelID].cost;
                //Открытие уровня
                levels[levelID].opened = true;
                //Скрытие замка на кнопке с уровнем
                levelButtons[levelID].transform.GetChild(1).gameObject.SetActive(false);

                //Обновление UI
                SetCoins(coins);

                //Сохранение статистики
                PlayerPrefs.SetInt("coins", coins);
                // Uses the same key that LoadStats reads; Save writes both keys at once.
                PlayerPrefs.SetInt("level" + levelID, 1);

                PlayerPrefs.Save();
            }
        }else
        {
            SceneManager.LoadScene("SandboxLevel" + levelID);
        }
    }

    //Кастомный вывод количества монет. Без этого будет выводиться N,NNN... вместо N.NNN...
    public string SetUpCoinsText(int value)
    {
        string res = value.ToString();
        string result = string.Empty;
        // Walks the digits right to left and puts a dot before each group of three; for example,
        // "12345" builds "5", "45", "345", then "2.345" and "12.345".
        for (int i = res.Length - 1; i >= 0; i--)
        {
            if (i != res.Length - 1 && (res.Length - 1 - i) % 3 == 0)
            {
                result = "." + result;
            }
            result = res[i] + result;
        }
        return result;
    }

    //Загрузить сцену по её id
    public void GoToLevel(int levelID)
    {
        // The level number is saved under "levelID" before the scene "Level"+levelID loads.
        PlayerPrefs.SetInt("levelID", levelID);
        PlayerPrefs.Save();

        SceneManager.LoadScene("Level" + levelID);
    }
}
