/*
 * Holds the game's text for two languages, English and Russian, as key-to-string tables built in
 * Awake, keeps one of them as current, and writes it into the scene's UI. SetLanguage saves the
 * chosen name in PlayerPrefs and picks the matching table, falling back to English. Start restores
 * the saved name and subscribes to scene loads, so UpdateLanguageObjects relabels each new scene
 * by setting the Text of the object found under each key's name. Other scripts reach the single
 * instance through the static main to look up strings with GetValueByKey or to format coin counts
 * with SetUpCoinsText.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LanguagesManager : MonoBehaviour
{

    /// <summary>
    /// One language: its name, its key-to-text table and the font paired with it. languageName is
    /// matched exactly by SetLanguage, and HUD_LM.SetCoins compares it with "english", so the names
    /// act as identifiers and renaming one changes behaviour elsewhere.
    /// </summary>
    [System.Serializable]
    public class Language
    {
        public string languageName;
        public Dictionary<string, string> translation;
        public Font font;
    }
    

    /// <summary>
    /// Assigned in Awake, so other scripts should read it no earlier than their own Start; with two
    /// managers in a scene, the one that wakes last wins.
    /// </summary>
    public static LanguagesManager main;
    /// <summary>
    /// Only copied into the two Language entries at the end of Awake, English font to index 0 and
    /// Russian font to index 1.
    /// </summary>
    public Font russianFont, englishFont;

    /// <summary>
    /// Awake replaces this array with a new one, so any entries set in the inspector are discarded.
    /// Index 0 is English and also serves as the fallback in SetLanguage.
    /// </summary>
    public Language[] languages; // list of languages in our game /// russian or english
    /// <summary>
    /// Set by SetLanguage, first during Start. GetValueByKey and UpdateLanguageObjects both read
    /// its translation table, so calls made from another object's Awake run before a table from
    /// Awake has been chosen.
    /// </summary>
    public Language currentLanguage; // current selected language


    /// <summary>
    /// Builds both tables before Start runs SetLanguage, which is why the lookup and relabel calls
    /// there always find them.
    /// </summary>
    void Awake()
    {
        main = this;
        // Each collection initializer adds its pairs one at a time, so writing the same key twice
        // in one table throws when Awake runs. A key present in only one table makes GetValueByKey
        // return an empty string in the other language. Values holding {0} and {1} are templates
        // for the caller to fill with a current and a target count, for example "Do 1/3
        // backflips!"; this class returns them unformatted.
        languages = new Language[2] { new Language { languageName = "english",
                                                     translation = new Dictionary<string, string>()
                                                     {
                                                         {"challenge-constructor-1", "Spend {0}/{1} seconds in air!"},
                                                         {"challenge-constructor-2", "Do {0}/{1} backflips!"},
                                                         {"challenge-constructor-3", "Do {0}/{1} fronflips!"},
                                                         {"challenge-constructor-4", "Get {0}/{1} scores!"},

                                                         {"challenge-constructor-5", "Spend {0}/{1} seconds in air in one jump!"},
                                                         {"challenge-constructor-6", "Do {0}/{1} backflips in one jump!!"},
                                                         {"challenge-constructor-7", "Do {0}/{1} fronflips in one jump!!"},
                                                         {"challenge-constructor-8", "Get {0}/{1} scores in one jump!!"},

                                                         {"logo-1", "STICKMAN" },
                                                         {"logo-2", "BACKFLIP" },
                                                         {"level-mode", "LEVEL MODE" },
                                                         {"sandbox-mode", "SANDBOX MODE" },
                                                         {"more-games", "SURVIVAL MODE (WIP)" },
                                                         {"description", "This is early version of the game. We are planing a big update in next 2 weeks. There are will be new mechanics for jumps, bunch of levels and a new game mode. We still developing the game and trying to make it as best as we can. If you want to give some ideas for game write them in reviews. " },
                                                         {"sandbox-level-name-1", "Amateur" },
                                                         {"sandbox-level-name-2", "Athlet" },
                                                         {"sandbox-level-name-3", "Ladder" },
                                                         {"sandbox-level-name-4", "Cannon" },
                                                         {"back-1", "BACK" },

                                                         {"back-2", "BACK" },
                                                         //level mode
                                                         {"task-text-level0", "Land on red plate with your feets. You can not touch the ground." },
                                                         {"task-text-level1", "Land on red plate with your feets. You can not touch the ground and walls." },
                                                         {"task-text-level2", "Touch red plate with your legs!" },
                                                         {"task-text-level3", "Do 2 backflips!" },

                                                         {"task-text-level4", "Do 1 frontflip!" },
                                                         {"task-text-level5", "Do 3 backflips!" },

                                                         // win loose screens
                                                         {"win-screen-restart", "Restart" },
                                                         {"win-screen-nextlevel", "Next Level" },
                                                         {"win-screen-menu", "Menu" },
                                                         {"loose-screen-menu", "Menu" },
                                                         {"loose-screen-restart", "Restart" },

                                                         {"JumpCompleted", "Level completed!" },
                                                         {"JumpFailed", "Level failed!" },

                                                         {"TotalBackflips", "Total Backflips" },
                                                         {"TotalFrontflips", "Total Frontflips" },
                                                         {"AirTime", "AirTime" },
                                                         {"Score", "Score" },

                                                        {"s-menu", "Menu" },
                                                        {"s-restart", "Restart" },





                                                         {"s-challenge-0", "Do {0}/{1} backflip!"},
                                                         {"s-challenge-1", "Do {0}/{1} frontflip!"},
                                                         {"s-challenge-2", "Be {0}/{1} seconds in air!"},
                                                         {"s-challenge-3", "Do {0}/{1} backflips in one jump!"},
                                                         {"s-challenge-4", "Get {0}/{1} scores in one jump!"},
                                                         {"s-challenge-5", "Do {0}/{1} backflips in one jump!"},
                                                         {"s-challenge-6", "Get {0}/{1} scores!"},
                                                         {"jump-instruction", "Hold to jump when stickman starts to move!" },
                                                         {"start-jump", "Jump" },
                                                         {"change-position", "Change Position" },
                                                         {"end-jump", "End" },
                                                         {"grab", "Ungrab" },


                                                         {"Unlock", "Unlock" },
                                                         {"sandbox-level-name-5", "Horizontal bars" }
                                                     }
                                                    },
                                    new Language { languageName = "russian",
                                                   translation = new Dictionary<string, string>()
                                                   {
                                                         {"challenge-constructor-1", "Пробудь в воздухе {0}/{1} секунд!"},
                                                         {"challenge-constructor-2", "Сделай {0}/{1} задних сальто!"},
                                                         {"challenge-constructor-3", "Сделай {0}/{1} передних сальто!"},
                                                         {"challenge-constructor-4", "Заработай {0}/{1} очков!"},

                                                         {"challenge-constructor-5", "Пробудь в воздухе {0}/{1} секунд за один прыжок!"},
                                                         {"challenge-constructor-6", "Сделай {0}/{1} задних сальто за один прыжок!"},
                                                         {"challenge-constructor-7", "Сделай {0}/{1} передних сальто за один прыжок!"},
                                                         {"challenge-constructor-8", "Заработай {0}/{1} очков за один прыжок!"},

                                                         {"logo-1", "STICKMAN" },
                                                         {"logo-2", "BACKFLIP" },
                                                         {"level-mode", "РЕЖИМ УРОВНЕЙ" },
                                                         {"sandbox-mode", "СВОБОДНЫЙ РЕЖИМ" },
                                                         {"more-games", "ВЫЖИВАНИЕ (в_разработке)" },
                                                         {"description", "Это ранняя версия игры. Мы уже готовим большое обновление (будет готово в течение 2 недель) Мы добавим новые механики прыжков, кучу интересных уровней и новый игровой режим! Мы продолжаем разрабатывать и улучшать игру. Если хотите предложить идеи для игры пишите их в отзыве Google Play" },
                                                         {"sandbox-level-name-1", "Любитель" },
                                                         {"sandbox-level-name-2", "Спортсмен" },
                                                         {"sandbox-level-name-3", "Лестница" },
                                                         {"sandbox-level-name-4", "Пушка" },
                                                         {"back-1", "Назад" },

                                                         {"back-2", "Назад" },

                                                         //level mode
                                                         {"task-text-level0", "Приземлись на красную платформу ногами. Ты не можешь касаться пола." },
                                                         {"task-text-level1", "Приземлись на красную платформу ногами. Ты не можешь касаться пола и стен." },
                                                         {"task-text-level2", "Каснись красной плиты ногами." },
                                                         {"task-text-level3", "Сделай 2 задних сальто." },

                                                         {"task-text-level4", "Сделай 1 переднее сальто." },
                                                         {"task-text-level5", "Сделай 3 задних сальто." },

                                                         {"win-screen-restart", "Заново" },
                                                         {"win-screen-nextlevel", "След. уровень" },
                                                         {"win-screen-menu", "Меню" },
                                                         {"loose-screen-menu", "Меню" },
                                                         {"loose-screen-restart", "Заново" },

                                                         {"JumpCompleted", "Уровень завершён!" },
                                                         {"JumpFailed", "Уровень провален!" },

                                                         {"TotalBackflips", "Задних сальто" },
                                                         {"TotalFrontflips", "Передних сальто" },
                                                         {"AirTime", "Время в воздухе" },
                                                         {"Score", "Очки" },



                                                        {"s-menu", "Меню" },
                                                        {"s-restart", "Заново" },





                                                         {"s-challenge-0", "Сделай {0}/{1} заднее сальто!"},
                                                         {"s-challenge-1", "Сделай {0}/{1} переднее сальто!"},
                                                         {"s-challenge-2", "Пробудь в воздухе {0}/{1} секунд!"},
                                                         {"s-challenge-3", "Сделай {0}/{1} задних сальто за один прыжок!"},
                                                         {"s-challenge-4", "Заработай {0}/{1} очков за один прыжок!"},
                                                         {"s-challenge-5", "Сделай {0}/{1} задних сальто за один прыжок!"},
                                                         {"s-challenge-6", "Заработай {0}/{1} очков!"},
                                                         {"jump-instruction", "Держи, когда стикман начнёт двигаться, чтобы прыгать!" },
                                                         {"start-jump", "Прыжок" },
                                                         {"change-position", "Поменять позицию" },
                                                         {"end-jump", "Конец" },
                                                         {"grab", "Отпус-тить" },
                                                         {"Unlock"  , "Открыть" },
                                                         {"sandbox-level-name-5", "Турники" }
                                                   }
                                                  }
                                    };
        // The array built just above has exactly two entries, so these indices are fixed:
        // reordering the initializer also swaps which font goes with which language.
        languages[0].font = englishFont;
        languages[1].font = russianFont;
    }

    /// <summary>
    /// The subscription comes before SetLanguage so that scenes loaded after this point are
    /// relabelled; SetLanguage then labels the scene that is already open.
    /// </summary>
    private void Start()
    {
        // Subscribes once per instance, until it is destroyed, so each loaded scene relabels its
        // objects after they exist.
        SceneManager.sceneLoaded += UpdateLanguageOnSceneLoaded;

        // Restores the name saved by an earlier SetLanguage call; when nothing saved matches a
        // known language, SetLanguage falls back to English.
        SetLanguage(PlayerPrefs.GetString("language"));
    }

    /// <summary>
    /// Removes the handler from the static sceneLoaded event, which would otherwise keep calling
    /// into a destroyed instance on every later load.
    /// </summary>
    private void OnDestroy()
    {
        SceneManager.sceneLoaded -= UpdateLanguageOnSceneLoaded;
    }

    /// <summary>
    /// Ignores which scene loaded and how; it always relabels every object it can find for the
    /// current language.
    /// </summary>
    private void UpdateLanguageOnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        UpdateLanguageObjects();
    }

    /// <summary>
    /// Stores the name it was given before searching, so the saved value is the requested name even
    /// when no language matches and the fallback is used. Every path ends in UpdateLanguageObjects,
    /// so the scene reflects the choice at once.
    /// </summary>
    public void SetLanguage(string name)
    {
        PlayerPrefs.SetString("language", name);
        for (int i = 0; i < languages.Length; i++)
        {
            if (languages[i].languageName == name)
            {
                currentLanguage = languages[i];
                UpdateLanguageObjects();
                return;
            }
        }
        // Reached only when no entry's name equals the argument; English becomes current.
        currentLanguage = languages[0];
        UpdateLanguageObjects();
    }


    /// <summary>
    /// Returns the number as a string with a dot between each group of three digits, counting from
    /// the right; nothing is stored. HUD.SetCoins adds " $" to the result. Example: 1234567 becomes
    /// "1234567"; building right to left gives "7", "67", "567", then a dot before the fourth digit
    /// from the right, "4.567", and another before the seventh, giving "1.234.567". Zero gives "0",
    /// and values under 1000 come back unchanged.
    /// </summary>
    public string SetUpCoinsText(int value)
    {
        string valueString = value.ToString();
        string newValue = string.Empty;
        for (int i = valueString.Length - 1; i >= 0; i--)
        {
            // (Length - 1 - i) is how many digits have already been placed to the right of digit
            // i. A dot is added when that count is a positive multiple of three, which the first
            // condition ensures by skipping the rightmost digit.
            if (i != valueString.Length - 1 && (valueString.Length - 1 - i) % 3 == 0)
            {
                newValue = "." + newValue;
            }
            newValue = valueString[i] + newValue;
        }
        return newValue;
    }

    /// <summary>
    /// Method that return value returned by key in current selecte language
    /// </summary>
    /// <param name="key"></param>
    /// <returns></returns>
    public string GetValueByKey(string key)
    {
        // Walks the pairs one by one instead of indexing the dictionary, so a missing key does not
        // throw.
        foreach (KeyValuePair<string, string> pair in currentLanguage.translation)
        {
            if (pair.Key == key)
            {
                return pair.Value;
            }
        }
        // Any key not in the current table, including a null key, gives an empty string.
        return string.Empty;
    }

    /// <summary>
    /// Updating all labaled objects in current scene
    /// </summary>
    public void UpdateLanguageObjects() // all objects should has their name as key from dictinory else method can not find their
    {
        // Each translation pair is treated as an object name and the text to show on it.
        GameObject obj = null;

        foreach (KeyValuePair<string, string> pair in currentLanguage.translation)
        {
            // GameObject.Find searches active objects only and returns just one match, so inactive
            // objects and any second object with the same name keep their old text until a later
            // relabel.
            obj = GameObject.Find(pair.Key);
            if (obj)
            {
                // Assumes that any object named after a key has a Text component. The font stored
                // in the Language entry is not applied here; only the string changes.
                obj.GetComponent<Text>().text = pair.Value;
            }
        }
    }
}
