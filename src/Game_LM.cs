/*
 * Runs one level-mode attempt. Awake sets the static main and the wind source; Start reads levelID
 * and coins from PlayerPrefs, collects the figure's parts and starts two coroutines: allowJump,
 * which frees the parts and opens the jump, and checkAirTime, which counts air time and flips
 * every 0.1 s once a jump has started. HUD controls call ActivateJump, GetRotation, Group and
 * Strech, and these do nothing until jumpAllowed is set. Update applies the turning torque, eases
 * the wind volume and ends the jump when maxJump runs out. The first deciding contact given to
 * HandlePartCollision sets gameState and calls EndGame, which scores and saves the jump and shows
 * the end screens, so HUD_LM.main, LanguagesManager.main and AdManager.manager must already be set
 * by then.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Level-mode counterpart of Game: the same controls, freeing of parts, air time and flips. The first
/// contact with an object whose tag is not in partNotInteractTags decides the level: a win when the
/// level's task is met, else a loss.
/// </summary>
public class Game_LM : MonoBehaviour
{
    [Header("Joints and physics")]
    public Rigidbody2D stickmanRoot;
    public SpringJoint2D[] jumpJoints;
    public SpringJoint2D[] groupJoints;
    public SpringJoint2D[] stretchJoints;

    /// <summary>
    /// Every child of stickmanRoot's parent, in hierarchy order, including the root itself;
    /// platePartsIDs are indexes into this array, and allowJump leaves the last entry kinematic.
    /// </summary>
    private GameObject[] parts;

    public bool waitingForJump;
    public bool jumpActivated;
    public bool jumpAllowed;

    private float rotating;
    public float rotateSpeed = 10f;

    /// <summary>
    /// Seconds the jump joints stay on once the jump starts; each press made before jumpAllowed
    /// halves it.
    /// </summary>
    public float maxJump = 1.5f;

    /// <summary>
    /// Set to 0.4 s by any contact with airTimeMask; while it is above zero, Update keeps isInAir
    /// false, so a short bounce does not count as air time.
    /// </summary>
    private float notAirTimer;

    public string[] partNotInteractTags;

    public static Game_LM main;

    public Game.GameState gameState;

    [Header("Level task")]
    public bool needsTouchPlate; // the deciding contact must be a part of platePartsIDs on a "touch_plate"
    public int[] platePartsIDs;
    public int needBackflips;
    public int needFrontflips;

    private AudioSource audioSource;
    [HideInInspector]
    public AudioClip flipSound;
    private float targetWindVolume;

    public JumpStats jumpStats;

    /// <summary>
    /// Flips made in air since the last ground contact. It raises the flip sound's volume and
    /// pitch, which stop rising after three flips.
    /// </summary>
    private int flipsCombo;

    public int levelID;
    public int coins;
    public bool isInAir;
    /// <summary>
    /// x holds the previous rotation sample, y the current one, and z the rotation summed since the
    /// last counted flip, in degrees.
    /// </summary>
    public Vector3 flipCounter;
    public LayerMask airTimeMask;

    private void Awake()
    {
        audioSource = GetComponent<AudioSource>();
        main = this;
    }

    void Start()
    {
        LoadStats();
        StartCoroutine(allowJump(1f));
        StartCoroutine(checkAirTime());
    }

    /// <summary>
    /// Each sound gets its own object, so overlapping sounds do not cut each other off. The object
    /// is destroyed after 1.5 times the clip's length divided by the pitch, because a lower pitch
    /// plays for longer: a 0.5 s clip at pitch 0.5 lives for 1.5 s.
    /// </summary>
    public void PlaySound(ref AudioClip clip, float volume = 1f, float pitch = 1f)
    {
        GameObject sounder = new GameObject("sounder", typeof(AudioSource));
        AudioSource audioSource = sounder.GetComponent<AudioSource>();
        audioSource.pitch = pitch;
        audioSource.volume = volume;
        audioSource.PlayOneShot(clip);
        Destroy(sounder, clip.length * 1.5f / pitch);
    }

    private void Update()
    {
        // The 0.025 dead band stops the easing once the volume is near the target, since Lerp's
        // steps shrink as the gap closes.
        if (Mathf.Abs(audioSource.volume - targetWindVolume) > 0.025f)
        {
            audioSource.volume = Mathf.Lerp(audioSource.volume, targetWindVolume, Time.deltaTime);
        }

        if (notAirTimer > 0f)
        {
            notAirTimer -= Time.deltaTime;
            isInAir = false;
        }

        if (jumpActivated)
        {
            // The joints stay on until maxJump reaches zero, and then ActivateJump(false) turns
            // them off. jumpActivated stays true, so the jump cannot start a second time.
            if (maxJump > 0) maxJump -= Time.deltaTime;
            else ActivateJump(false);
        }

        if (rotating != 0)
        {
            // Positive torque turns the body counter-clockwise, so the negated speed makes a
            // positive direction turn it clockwise.
            stickmanRoot.AddTorque(-rotateSpeed * rotating);
        }
    }

    private void LoadStats()
    {
        levelID = PlayerPrefs.GetInt("levelID");
        coins = PlayerPrefs.GetInt("coins");

        // Taking the parts from the hierarchy makes an index here match the order in which the
        // scene created its children. In the example scenes, indexes 8 and 10 are l_leg2 and
        // r_leg2.
        parts = new GameObject[stickmanRoot.transform.parent.childCount];
        for (int i = 0; i < parts.Length; i++)
        {
            parts[i] = stickmanRoot.transform.parent.GetChild(i).gameObject;
        }

        flipSound = Resources.Load<AudioClip>("Sounds/flip");

        HUD_LM.main.SetCoins(coins);
    }

    /// <summary>
    /// Scores the jump as Game.EndGame does and shows the win or lose screen; a win opens the next level.
    /// </summary>
    private void EndGame()
    {
        // The cast truncates the whole sum. For example, 2 backflips, 1 frontflip and 3.05 s of
        // air give 50 + 35 + 30.5, which becomes 115.
        jumpStats.score = (int)(jumpStats.backflips * 25 + jumpStats.frontflips * 35 + jumpStats.airTime * 10);
        // The score is added to coins whether the level is won or lost.
        coins += jumpStats.score;
        PlayerPrefs.SetInt("coins", coins);
        // maxOpenedLevel only ever rises, so winning an earlier level again never locks a later
        // one.
        if (gameState == Game.GameState.win && PlayerPrefs.GetInt("maxOpenedLevel", 0) < levelID + 1)
        {
            PlayerPrefs.SetInt("maxOpenedLevel", levelID + 1);
        }
        PlayerPrefs.Save();
        HUD_LM.main.ShowStatsTable(true);
        // Any languageName other than "english" gets the second score label.
        HUD_LM.main.SetStatsTableValues(
            "x" + jumpStats.backflips,
            "x" + jumpStats.frontflips,
            jumpStats.airTime.ToString("F1") + "s",
            (LanguagesManager.main.currentLanguage.languageName == "english" ? "Score  " : "Очков  ") + jumpStats.score.ToString("F0")
        );
        HUD_LM.main.ShowControlls(false);
        HUD_LM.main.SetCoins(coins);
        if (gameState == Game.GameState.win)
        {
            HUD_LM.main.ShowWinScreen(true);
            HUD_LM.main.winGroup.SetActive(true);
            // The last level has no next one to open.
            HUD_LM.main.nextLevelButton.SetActive(SceneManager.GetActiveScene().buildIndex + 1 < SceneManager.sceneCountInBuildSettings);
        }
        else
        {
            HUD_LM.main.ShowLooseScreen(true);
            HUD_LM.main.looseGroup.SetActive(true);
        }
        AdManager.manager.ShowInterstitial();
    }

    public void GotoMenu()
    {
        SceneManager.LoadScene(0);
    }

    public void Restart()
    {
        // The scene is reloaded by build index, so the same level starts over and Start reads
        // PlayerPrefs again.
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }

    public void NextLevel()
    {
        // levelID is saved before the load, so the next scene's LoadStats reads the new value.
        PlayerPrefs.SetInt("levelID", levelID + 1);
        PlayerPrefs.Save();

        // The scene is looked up by name, so a scene called "Level" plus the next ID must be in
        // the build.
        SceneManager.LoadScene("Level" + (levelID + 1));
    }

    IEnumerator checkAirTime()
    {
        // Each sample taken in air adds exactly 0.1 to airTime, so air time grows in steps of 0.1
        // s.
        yield return new WaitForSeconds(0.1f);
        if (jumpActivated)
        {
            // A sample counts as airborne unless the 0.4 s grace from a recent contact is still
            // running.
            isInAir = notAirTimer <= 0f;

            for (int i = 0; i < parts.Length; i++)
            {
                // A contact by any part with a collider counts as touching the ground. It restarts
                // the grace timer and resets the combo.
                if (parts[i].GetComponent<Collider2D>() && parts[i].GetComponent<Collider2D>().IsTouchingLayers(airTimeMask))
                {
                    notAirTimer = 0.4f;
                    isInAir = false;
                    flipsCombo = 0;
                    break;
                }
            }

            if (isInAir)
            {
                if (stickmanRoot.velocity.magnitude > 15f)
                {
                    // Wind is heard only above speed 15. At speed 20 the target is 0.1 + 0.2 × 0.8
                    // = 0.26, and from speed 25 upward it stays at 0.3.
                    targetWindVolume = 0.1f + 0.2f * Mathf.Clamp01(stickmanRoot.velocity.magnitude / 25f);
                }
                else
                {
                    targetWindVolume = 0f;
                }
                jumpStats.airTime += 0.1f;
            }

            flipCounter.x = flipCounter.y;
            flipCounter.y = stickmanRoot.rotation;
            // A net turn of 300 degrees counts as a flip. A falling rotation, which is clockwise,
            // pushes z negative and counts as a backflip.
            flipCounter.z += flipCounter.y - flipCounter.x;

            if (flipCounter.z <= -300)
            {
                // A flip is counted even on the ground, but only a flip made in air adds to the
                // combo.
                if (isInAir) flipsCombo++;
                // With a combo of 0 the sound plays at volume 0.3 and pitch 0.5; with a combo of 3
                // or more it plays at 0.7 and 1.0.
                PlaySound(ref flipSound, 0.3f + 0.4f * Mathf.Clamp01((float)flipsCombo / 3), 0.5f + 0.5f * Mathf.Clamp01((float)flipsCombo / 3));
                jumpStats.backflips++;
                // Resetting z to zero drops any turn past the threshold: a sample at -320 carries
                // nothing toward the next flip.
                flipCounter.z = 0f;
                HUD_LM.main.ShowTextInWorldPos(stickmanRoot.transform.position + Vector3.up * 1.5f, jumpStats.backflips + " x BACKFLIP!");
            }
            else if (flipCounter.z >= 300)
            {
                if (isInAir) flipsCombo++;
                PlaySound(ref flipSound, 0.3f + 0.4f * Mathf.Clamp01((float)flipsCombo / 3), 0.5f + 0.5f * Mathf.Clamp01((float)flipsCombo / 3));
                jumpStats.frontflips++;
                flipCounter.z = 0f;
                HUD_LM.main.ShowTextInWorldPos(stickmanRoot.transform.position + Vector3.up * 1.5f, jumpStats.frontflips + " x FRONTFLIP!!");
            }
        }
        // Each sample starts the next one as a new coroutine, so sampling continues for as long as
        // this component can run coroutines.
        StartCoroutine(checkAirTime());
    }

    IEnumerator allowJump(float time)
    {
        // With time 1, as Start passes it, the parts are freed at 3 s, the jump opens at 3.5 s,
        // and the jump button is hidden at 5.5 s if no jump has started.
        yield return new WaitForSeconds(time * 3f);
        for (int i = 0; i < parts.Length; i++)
        {
            if (parts[i].GetComponent<Rigidbody2D>() && i != parts.Length - 1)
            {
                parts[i].GetComponent<Rigidbody2D>().isKinematic = false;
            }
        }
        yield return new WaitForSeconds(time * 0.5f);
        jumpAllowed = true;
        if (waitingForJump)
        {
            // A press made before the jump opened is remembered and carried out here.
            ActivateJump(true);
        }
        yield return new WaitForSeconds(time * 2f);
        if (!jumpActivated) HUD_LM.main.jumpButton.SetActive(false);
    }

    public void GetRotation(int direction)
    {
        if (jumpAllowed) rotating = direction;
    }

    public void ActivateJump(bool active)
    {
        // The first call after the jump opens starts the jump. Later calls with false turn the
        // joints off, and later calls with true do nothing.
        if (jumpAllowed)
        {
            if (!jumpActivated)
            {
                for (int i = 0; i < jumpJoints.Length; i++)
                {
                    jumpJoints[i].enabled = active;
                }
                PlaySound(ref flipSound, 1f, 0.5f);
                jumpActivated = true;
            }
            else if (!active)
            {
                for (int i = 0; i < jumpJoints.Length; i++)
                {
                    jumpJoints[i].enabled = false;
                }
            }
        }
        else if (active)
        {
            waitingForJump = true;
            // Each early press halves maxJump: two early presses leave 1.5 × 0.25 = 0.375 s.
            maxJump *= 0.5f;
        }
    }

    public void Group(bool activate)
    {
        if (jumpAllowed)
        {
            for (int i = 0; i < groupJoints.Length; i++)
            {
                // The spring is stiffer in air (15) than on the ground (2.5). Its frequency is set
                // only when the control is pressed or released.
                groupJoints[i].frequency = isInAir ? 15f : 2.5f;
                groupJoints[i].enabled = activate;
            }
        }
    }

    public void Strech(bool activate)
    {
        if (jumpAllowed)
        {
            for (int i = 0; i < stretchJoints.Length; i++)
            {
                stretchJoints[i].frequency = isInAir ? 15f : 5f;
                stretchJoints[i].enabled = activate;
            }
        }
    }

    /// <summary>
    /// The first deciding contact wins when the level's flips are done and, where the level needs the
    /// plate, when it is one of platePartsIDs touching a "touch_plate"; otherwise it loses.
    /// </summary>
    public void HandlePartCollision(GameObject part, GameObject other)
    {
        // Contacts after the result is decided, or with objects whose tags are listed in
        // partNotInteractTags, are ignored, so EndGame runs at most once.
        if (gameState != Game.GameState.normal || Array.IndexOf(partNotInteractTags, other.tag) >= 0) return;

        bool taskDone = jumpStats.backflips >= needBackflips && jumpStats.frontflips >= needFrontflips;
        if (needsTouchPlate)
        {
            // A part that is not in parts gives -1, which matches no ID. With no flips needed, a
            // foot at index 8 landing on the plate wins, while a first touch of the plain ground
            // loses.
            taskDone = taskDone && other.tag == "touch_plate" && Array.IndexOf(platePartsIDs, Array.IndexOf(parts, part)) >= 0;
        }
        gameState = taskDone ? Game.GameState.win : Game.GameState.loose;
        EndGame();
    }
}
