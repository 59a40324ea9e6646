/*
 * Runs one round of a ragdoll stick figure: after a delay it frees the body's kinematic
 * rigidbodies, lets input switch spring joints for jumping, tucking, stretching and grabbing, and
 * scores flips and air time. Start loads the saved coins and current challenge from PlayerPrefs,
 * then starts a self-restarting coroutine that samples contact, rotation and speed changes of the
 * body every 0.1 s. A part collision sets gameState to win or loose, and EndGame then turns the
 * jump stats into coins and updates the challenge and the HUD. The static main, set in Awake, and
 * the OnJump callback let other scripts reach this instance and react when the jump starts.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Game : MonoBehaviour
{
    [Header("Joints and physics")]
    public Rigidbody2D stickmanRoot;
    public SpringJoint2D[] jumpJoints;
    public SpringJoint2D[] groupJoints;
    public SpringJoint2D[] stretchJoints;

    /// <summary>
    /// Every child of stickmanRoot's parent, in hierarchy order, filled by LoadStats. Order
    /// matters: the last child is never made non-kinematic, and only index 8 can win a round.
    /// </summary>
    private GameObject[] parts;

    /// <summary>
    /// Velocity at the previous 0.1 s sample; the change from it picks the hit and ouch sounds.
    /// </summary>
    private Vector3 lastVelocity;

    /// <summary>
    /// Set when a jump is requested before jumpAllowed; allowJump then fires ActivateJump(true).
    /// </summary>
    public bool waitingForJump;
    /// <summary>
    /// Once true it is never cleared here; it gates air sampling and the maxJump countdown.
    /// </summary>
    public bool jumpActivated;
    public bool jumpAllowed;

    public enum GameState { normal, win, loose }

    /// <summary>
    /// Seconds left before a new grab may start; Release sets 0.5, Update counts down and Grab
    /// needs it at or below zero.
    /// </summary>
    public float grabDelay;

    /// <summary>
    /// Direction from GetRotation; Update applies torque of -rotateSpeed times this every frame, so
    /// 1 with speed 10 gives -10.
    /// </summary>
    private float rotating;
    public float rotateSpeed = 10f;

    /// <summary>
    /// Seconds the jump joints stay on after activation; each early press halves it, so 1.5 becomes
    /// 0.75.
    /// </summary>
    public float maxJump = 1.5f;

    /// <summary>
    /// Set to 0.4 on ground contact; while positive, isInAir is forced false.
    /// </summary>
    private float notAirTimer;

    public string[] partNotInteractTags;

    public static Game main;

    public static Action OnJump;

    /// <summary>
    /// Kept so PutOffAllowJump can stop the running countdown before starting a new one.
    /// </summary>
    private Coroutine allowJumpCoroutine;

    public GameState gameState;

    [HideInInspector]
    public AudioClip[] hitSounds;
    private AudioSource audioSource;
    [HideInInspector]
    public AudioClip ouchSound;
    [HideInInspector]
    public AudioClip waterSplahSound;
    [HideInInspector]
    public AudioClip flipSound;
    [HideInInspector]
    public AudioClip windSound;
    [HideInInspector]
    public AudioClip beforeJumpSound;
    [HideInInspector]
    public AudioClip buySound;
    /// <summary>
    /// The wind AudioSource volume eases toward this value in Update.
    /// </summary>
    private float targetWindVolume;

    /// <summary>
    /// Set only when a challenge is not completed; GotoMenu and Restart do nothing until it is
    /// true.
    /// </summary>
    public bool showedChallengeToGo;

    public JumpStats jumpStats;

    /// <summary>
    /// Flips counted in a row without ground contact; it raises the flip sound's volume and pitch,
    /// capped at 3.
    /// </summary>
    private int flipsCombo;

    public int score;
    public int coins;
    public int challengeID;
    public int lastChallengeReward;
    public bool isInAir;
    public bool needsJump = true;
    public bool isRunningAllowJump;
    public bool removedKinematics;
    /// <summary>
    /// x holds the previous rotation sample, y the current one and z the degrees turned since the
    /// last counted flip.
    /// </summary>
    public Vector3 flipCounter;
    public LayerMask airTimeMask;

    public Challenge[] challenges;
    public Challenge currentChallenge;

    private string suffix = "$";

    public bool autoGrab;

    /// <summary>
    /// Localized template where {0} becomes progress and {1} the target.
    /// </summary>
    private string challengeConstructor;

    [Header("Grabbing")]
    public Transform[] grabers;
    /// <summary>
    /// Kinematic anchor objects made by Grab; they are removed from the front, one for each joint
    /// destroyed.
    /// </summary>
    public List<GameObject> grabs = new List<GameObject>();
    public SpringJoint2D[] grabersJoints;
    public bool isGrabbing;
    public bool isWaitingGrab;
    public float grabRadius = 0.5f;
    public LayerMask grabMask;

    private void Awake()
    {
        audioSource = GetComponent<AudioSource>();
        // Set in Awake so other scripts' Start methods can already use Game.main.
        main = this;
    }

    void Start()
    {
        LoadStats();

        // allowJump(1f) frees the body after 3 s, allows the jump 0.5 s later and hides an unused
        // jump button 2 s after that.
        if (needsJump)
        {
            allowJumpCoroutine = StartCoroutine(allowJump(1f));
        }
        else //if want earlier to start from flip
        {
            // Same as allowJump but immediate: every part with a Rigidbody2D except the last child
            // becomes dynamic.
            for (int i = 0; i < parts.Length; i++)
            {
                if (parts[i].GetComponent<Rigidbody2D>() && i != parts.Length - 1)
                {
                    parts[i].GetComponent<Rigidbody2D>().isKinematic = false;
                }
            }
            removedKinematics = true;
            jumpAllowed = true;
            jumpActivated = true;
            if (OnJump != null)
            {
                OnJump();
            }
        }

        // checkAirTime starts itself again at its end, so sampling goes on for the object's
        // lifetime.
        StartCoroutine(checkAirTime());
    }

    /// <summary>
    /// Each call makes a temporary GameObject with its own AudioSource so sounds can overlap. The
    /// object is destroyed after 1.5 times the clip's playing time, its length divided by the
    /// pitch. The clip must not be null, because clip.length is read.
    /// </summary>
    public void PlaySound(ref AudioClip clip, float volume = 1f, float pitch = 1f)
    {
        GameObject sounder = new GameObject("sounder", typeof(AudioSource));
        AudioSource audioSource = sounder.GetComponent<AudioSource>();
        audioSource.pitch = pitch;
        audioSource.volume = volume;
        audioSource.PlayOneShot(clip);
        // For example a 2 s clip at pitch 0.5 plays for 4 s, and the object is destroyed after 6
        // s.
        Destroy(sounder, clip.length * 1.5f / pitch);
    }

    public void PutOffAllowJump(float _time)
    {
        // Once the body is free the delay can no longer be extended.
        if (removedKinematics) return;
        PositionManager.main.NextPos(true); //block more positions
        if (isRunningAllowJump)
        {
            // Stops the earlier countdown so two allowJump coroutines never free the body at
            // different times.
            StopCoroutine(allowJumpCoroutine);
        }
        allowJumpCoroutine = StartCoroutine(allowJump(_time));
    }

    public void AddCoins()
    {
        // Reads the saved balance, which an ad's reward may have raised since EndGame.
        coins = PlayerPrefs.GetInt("coins") + lastChallengeReward;
        // Cleared so a second call adds nothing more.
        lastChallengeReward = 0;
        PlayerPrefs.SetInt("coins", coins);
        PlayerPrefs.Save();
        HUD.main.SetCoins(coins);
    }

    private void Update() {
        if (Input.GetKeyDown (KeyCode.W)) {
            Helper.Pause();
        }

        // The 0.025 band stops easing near the target; Lerp by deltaTime moves a small fraction
        // per frame, e.g. from 0 toward 0.3 with deltaTime 0.02 it reaches 0.006.
        if (Mathf.Abs(audioSource.volume - targetWindVolume) > 0.025f)
        {
            audioSource.volume = Mathf.Lerp(audioSource.volume, targetWindVolume, Time.deltaTime);
        }

        if (grabDelay >= 0) grabDelay -= Time.deltaTime;

        // Keeps isInAir false between samples for 0.4 s after a contact.
        if (notAirTimer > 0f)
        {
            notAirTimer -= Time.deltaTime;
            isInAir = false;
        }

        if (jumpActivated)
        {
            // When time runs out this runs every frame, but since jumpActivated is true
            // ActivateJump(false) only switches the jump joints off.
            if (maxJump > 0) maxJump -= Time.deltaTime;
            else ActivateJump(false);
        }

        if (rotating != 0)
        {
            stickmanRoot.AddTorque(-rotateSpeed * rotating);
        }
    }

    private void LoadStats()
    {
        challenges = ChallengesHolder.main.challenges;

        coins = PlayerPrefs.GetInt("coins");
        challengeID = PlayerPrefs.GetInt("challengeID", 0);
        // The saved challengeID indexes the array directly, so it must lie within challenges.
        currentChallenge = challenges[challengeID];
        // Only total challenges carry saved progress across rounds; oneJump ones must be met in a
        // single jump.
        if (currentChallenge.challengeType == Challenge.ChallengeType.total)
            currentChallenge.progress = PlayerPrefs.GetInt("challengeProgress", 0);

        //Define parts;
        parts = new GameObject[stickmanRoot.transform.parent.childCount];
        for (int i = 0; i < parts.Length; i++)
        {
            parts[i] = stickmanRoot.transform.parent.GetChild(i).gameObject;
        }


        //Load sounds
        ouchSound = Resources.Load<AudioClip>("Sounds/ouch");
        waterSplahSound = Resources.Load<AudioClip>("Sounds/water_splash");
        flipSound = Resources.Load<AudioClip>("Sounds/flip");
        windSound = Resources.Load<AudioClip>("Sounds/wind_sound");
        beforeJumpSound = Resources.Load<AudioClip>("Sounds/before_jump");
        buySound = Resources.Load<AudioClip>("Sounds/buy");
        hitSounds = new AudioClip[]{
            Resources.Load<AudioClip>("Sounds/hit1"),
            Resources.Load<AudioClip>("Sounds/hit2"),
            Resources.Load<AudioClip>("Sounds/hit3")
        };

        if (HUD.main)
        {
            HUD.main.SetCoins(coins);
            if (LanguagesManager.main)
            {
                DetermineChallengeTextConstructor();
                HUD.main.ShowTask(FullChallenegeName(challengeConstructor, currentChallenge.progress, currentChallenge.target), currentChallenge.reward + suffix);
            }
        }
    }

    /// <summary>
    /// Maps the challenge type and stat to one of eight localized templates; a pair not listed
    /// keeps the previous template.
    /// </summary>
    private void DetermineChallengeTextConstructor()
    {
        switch (currentChallenge.challengeType)
        {
            case Challenge.ChallengeType.total:
                switch (currentChallenge.challengeStat)
                {
                    case Challenge.ChallengeStat.airTime:
                        challengeConstructor = LanguagesManager.main.GetValueByKey("challenge-constructor-1");
                        break;
                    case Challenge.ChallengeStat.backflips:
                        challengeConstructor = LanguagesManager.main.GetValueByKey("challenge-constructor-2");
                        break;
                    case Challenge.ChallengeStat.frontflips:
                        challengeConstructor = LanguagesManager.main.GetValueByKey("challenge-constructor-3");
                        break;
                    case Challenge.ChallengeStat.score:
                        challengeConstructor = LanguagesManager.main.GetValueByKey("challenge-constructor-4");
                        break;

                }
                break;
            case Challenge.ChallengeType.oneJump:
                switch (currentChallenge.challengeStat)
                {
                    case Challenge.ChallengeStat.airTime:
                        challengeConstructor = LanguagesManager.main.GetValueByKey("challenge-constructor-5");
                        break;
                    case Challenge.ChallengeStat.backflips:
                        challengeConstructor = LanguagesManager.main.GetValueByKey("challenge-constructor-6");
                        break;
                    case Challenge.ChallengeStat.frontflips:
                        challengeConstructor = LanguagesManager.main.GetValueByKey("challenge-constructor-7");
                        break;
                    case Challenge.ChallengeStat.score:
                        challengeConstructor = LanguagesManager.main.GetValueByKey("challenge-constructor-8");
                        break;

                }
                break;
        }
    }

    public void EndGame()
    {
        // Runs only after a collision has decided win or loose.
        if (gameState == GameState.normal) return;
        // Weighted sum truncated to int: 2 backflips, 1 frontflip and 3.2 s of air give 50 + 35 +
        // 32 = 117.
        jumpStats.score = (int)(jumpStats.backflips * 25 + jumpStats.frontflips * 35 + jumpStats.airTime * 10);
        // The score is saved at once; a challenge reward is added later through AddCoins.
        coins += jumpStats.score;
        PlayerPrefs.SetInt("coins", coins);
        PlayerPrefs.Save();
        HUD.main.ShowStatsTable(true);
        HUD.main.SetStatsTableValues(
            "x" + jumpStats.backflips,
            "x" + jumpStats.frontflips,
            jumpStats.airTime.ToString("F1") + "s",
            (LanguagesManager.main.currentLanguage.languageName == "english" ? "Score  " : "Очков  ") + jumpStats.score.ToString("F0")
        );
        HUD.main.ShowControlls(false);
        HUD.main.SetCoins(coins);
        // Checked after jumpStats.score is final, so score challenges see this jump's value.
        CheckChallenge();
        AdManager.manager.ShowInterstitial();

    }

    public void SetChallengeInfo()
    {
        if (LanguagesManager.main)
        {
            DetermineChallengeTextConstructor();
            HUD.main.ShowTask(FullChallenegeName(challengeConstructor, currentChallenge.progress, currentChallenge.target), currentChallenge.reward + suffix);
        }
        // Sets the reward text even when no LanguagesManager exists.
        HUD.main.taskRewardText.text = currentChallenge.reward + suffix;
    }

    private void CheckChallenge()
    {
        // CheckProgress receives this jump's stats, and its result alone decides whether the
        // challenge is won.
        if (currentChallenge.CheckProgress(jumpStats))
        {
            //WIN
            lastChallengeReward = currentChallenge.reward;
            if (LanguagesManager.main)
            {
                DetermineChallengeTextConstructor();
                HUD.main.ShowTask(FullChallenegeName(challengeConstructor, currentChallenge.progress, currentChallenge.target), currentChallenge.reward + suffix);
            }
            // Clamped, so after the last challenge the id stays there: with 5 challenges, 4 stays
            // 4 and that challenge repeats.
            challengeID = Mathf.Clamp(challengeID + 1, 0, challenges.Length - 1);
            currentChallenge = challenges[challengeID];
            // Progress is reset so the next challenge starts from zero.
            PlayerPrefs.SetInt("challengeProgress", 0);
            PlayerPrefs.SetInt("challengeID", challengeID);
            PlayerPrefs.Save();
        }
        else
        {
            showedChallengeToGo = true;
            if (LanguagesManager.main)
            {
                DetermineChallengeTextConstructor();
                HUD.main.ShowTask(FullChallenegeName(challengeConstructor, currentChallenge.progress, currentChallenge.target), currentChallenge.reward + suffix);
            }
            // Total challenges keep their accumulated progress; oneJump ones start again from
            // zero.
            if (currentChallenge.challengeType == Challenge.ChallengeType.total)
                currentChallenge.SaveChallengeProgress();
            else
            {
                currentChallenge.progress = 0;
                PlayerPrefs.SetInt("challengeProgress", 0);
            }

        }
    }

    public void GotoMenu()
    {
        if (!showedChallengeToGo) return;
        SceneManager.LoadScene(0);
    }

    public void Restart()
    {
        if (!showedChallengeToGo) return;
        // Reloading the active scene starts a new round that reads its state from PlayerPrefs
        // again.
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }

    IEnumerator checkAirTime()
    {
        // Samples every 0.1 s, so air time grows in 0.1 s steps.
        yield return new WaitForSeconds(0.1f);
        if (jumpActivated)
        {
            // In the air unless a contact happened within the last 0.4 s.
            isInAir = notAirTimer <= 0f;

            for (int i = 0; i < parts.Length; i++)
            {
                // Any part collider touching airTimeMask counts as ground and breaks the flip
                // combo.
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
                    // Wind only above speed 15; speed 20 gives 0.1 + 0.2 × 0.8 = 0.26, and 25 or
                    // more gives 0.3.
                    targetWindVolume = 0.1f + 0.2f * Mathf.Clamp01(stickmanRoot.velocity.magnitude / 25f);
                }
                else
                {
                    targetWindVolume = 0f;
                }
                jumpStats.airTime += 0.1f;
            }

            // Rotation deltas between samples add up in z, so about 300 degrees of net turn counts
            // as one flip; negative is a backflip, positive a frontflip.
            flipCounter.x = flipCounter.y;
            flipCounter.y = stickmanRoot.rotation;
            flipCounter.z += flipCounter.y - flipCounter.x;

            // Speed change over one sample: 10 or more also plays ouch and shakes the camera, 8.5
            // or more plays a hit at volume change/10, e.g. 9 gives 0.9.
            float velocityDifference = Mathf.Abs(stickmanRoot.velocity.magnitude - lastVelocity.magnitude);
            if (velocityDifference >= 10f)
            {
                AnimateCameraPain();
                
                PlaySound(ref ouchSound, 1f, 0.7f + UnityEngine.Random.Range(0f, 0.6f));

            }

            if(velocityDifference >= 8.5f){
                PlaySound(ref hitSounds[UnityEngine.Random.Range(0, hitSounds.Length)], velocityDifference / 10f, 1);
            }
            // A pending grab is retried every sample, and autoGrab grabs whenever not already
            // grabbing.
            if (isWaitingGrab || (!isGrabbing && autoGrab))
            {
                Grab(true);
            }
            // Updated after the comparisons so the next sample measures the change over 0.1 s.
            lastVelocity = stickmanRoot.velocity;
            if (flipCounter.z <= -300)
            {
                if (isInAir) flipsCombo++;
                // Combo 0 gives volume 0.3 at pitch 0.5, combo 3 or more gives 0.7 at pitch 1.0.
                PlaySound(ref flipSound, 0.3f + 0.4f * Mathf.Clamp01((float)flipsCombo / 3), 0.5f + 0.5f * Mathf.Clamp01((float)flipsCombo / 3));
                jumpStats.backflips++;
                flipCounter.z = 0f;
                HUD.main.ShowTextInWorldPos(stickmanRoot.transform.position + Vector3.up * 1.5f, jumpStats.backflips + " x BACKFLIP!");
            }
            else if (flipCounter.z >= 300)
            {
                if (isInAir) flipsCombo++;
                PlaySound(ref flipSound, 0.3f + 0.4f * Mathf.Clamp01((float)flipsCombo / 3), 0.5f + 0.5f * Mathf.Clamp01((float)flipsCombo / 3));
                jumpStats.frontflips++;
                flipCounter.z = 0f;
                HUD.main.ShowTextInWorldPos(stickmanRoot.transform.position + Vector3.up * 1.5f, jumpStats.frontflips + " x FRONTFLIP!!");
            }
        }
        StartCoroutine(checkAirTime());
    }

    /// <summary>
    /// With time 1: body freed after 3 s, jump allowed at 3.5 s, and the jump button hidden at 5.5
    /// s if the jump was never used.
    /// </summary>
    IEnumerator allowJump(float time)
    {
        isRunningAllowJump = true;
        yield return new WaitForSeconds(time * 3f);
        for (int i = 0; i < parts.Length; i++)
        {
            if (parts[i].GetComponent<Rigidbody2D>() && i != parts.Length - 1)
            {
                parts[i].GetComponent<Rigidbody2D>().isKinematic = false;
            }
        }
        removedKinematics = true;
        yield return new WaitForSeconds(time * 0.5f);
        jumpAllowed = true;
        if (waitingForJump)
        {
            ActivateJump(true);
        }
        yield return new WaitForSeconds(time * 2f);
        if (!jumpActivated) HUD.main.jumpButton.SetActive(false);
        isRunningAllowJump = false;
    }

    public void GetRotation(int direction)
    {
        // Ignored before the jump is allowed; direction 0 stops the torque.
        if (jumpAllowed) rotating = direction;
    }

    public void ActivateJump(bool active)
    {
        if (jumpAllowed)
        {
            // The first call after allowing marks the jump as started and fires OnJump even when
            // active is false.
            if (!jumpActivated)
            {
                for (int i = 0; i < jumpJoints.Length; i++)
                {
                    jumpJoints[i].enabled = active;
                }
                PlaySound(ref flipSound, 1f, 0.5f);
                if (OnJump != null)
                {
                    OnJump();
                }
                jumpActivated = true;
            }
            else if (!active)
            { //off current grab
                for (int i = 0; i < jumpJoints.Length; i++)
                {
                    jumpJoints[i].enabled = false;
                }
            }
        }
        else if (active)
        {
            // Each early press is remembered and halves the jump window: 1.5, 0.75, 0.375.
            waitingForJump = true;
            maxJump *= 0.5f;
        }
    }

    public void Group(bool activate)
    {
        if (jumpAllowed)
        {
            for (int i = 0; i < groupJoints.Length; i++)
            {
                // Stiffness is set only when called: 15 in the air and 2.5 on the ground, not
                // updated while held.
                if (isInAir)
                {
                    groupJoints[i].frequency = 15f;
                }
                else
                {
                    groupJoints[i].frequency = 2.5f;
                }
                groupJoints[i].enabled = activate;
            }
        }
    }

    public void Grab(bool activate)
    {
        if (jumpAllowed)
        {
            if (activate && grabDelay <= 0)
            {
                // Old joints and anchors go first; each destroyed joint removes the oldest anchor.
                if (grabersJoints != null && grabersJoints.Length > 0)
                {
                    for (int i = 0; i < grabersJoints.Length; i++)
                    {
                        Destroy(grabersJoints[i]);
                        if (grabs.Count > 0)
                        {
                            Destroy(grabs[0]);
                            grabs.RemoveAt(0);
                        }
                    }
                }
                // If a graber finds nothing in range it returns early with isWaitingGrab set,
                // leaving later entries null, and the next sample tries again.
                grabersJoints = new SpringJoint2D[grabers.Length];
                for (int i = 0; i < grabers.Length; i++)
                {
                    Collider2D other = Physics2D.OverlapCircle(grabers[i].position, grabRadius, grabMask);
                    if (other == null)
                    {
                        isWaitingGrab = true;
                        return;
                    }
                    GameObject fixedJoint = new GameObject("graber");
                    fixedJoint.transform.SetParent(other.gameObject.transform);
                    // Objects tagged bar are held at their center, anything else at the hand's
                    // position.
                    if (other.gameObject.tag == "bar")
                    {
                        fixedJoint.transform.localPosition = Vector3.zero; //расположить идеально в центре
                    }
                    else
                    {
                        fixedJoint.transform.position = grabers[i].position;
                    }
                    Rigidbody2D fixedRigidbody = fixedJoint.AddComponent<Rigidbody2D>();
                    // Kinematic so the anchor follows its parent without being pushed by the
                    // joint.
                    fixedRigidbody.isKinematic = true;
                    grabs.Add(fixedJoint);
                    // The joint goes on the graber's parent, anchored 0.86 units along its local x
                    // axis.
                    SpringJoint2D grabJoint = grabers[i].parent.gameObject.AddComponent<SpringJoint2D>();
                    grabJoint.autoConfigureConnectedAnchor = false;
                    grabJoint.connectedBody = fixedRigidbody;
                    grabJoint.autoConfigureDistance = false;
                    grabJoint.distance = 0.5f;
                    // The grip starts loose and strong; setNormalGrabJoints shortens and weakens
                    // it after 1.5 s.
                    grabJoint.breakForce = 10000f;
                    StartCoroutine(setNormalGrabJoints());
                    grabJoint.dampingRatio = 1f;
                    grabJoint.frequency = 10f;
                    grabJoint.connectedAnchor = Vector2.zero;
                    grabJoint.anchor = new Vector2(0.86f, 0);
                    grabersJoints[i] = grabJoint;
                }
                isWaitingGrab = false;
                isGrabbing = true;
            }
            else if (!activate)
            {
                if (grabersJoints != null && grabersJoints.Length > 0)
                {
                    for (int i = 0; i < grabersJoints.Length; i++)
                    {
                        Destroy(grabersJoints[i]);
                        if (grabs.Count > 0)
                        {
                            Destroy(grabs[0]);
                            grabs.RemoveAt(0);
                        }
                    }
                    // The regrab delay is set only if joints existed to release.
                    grabDelay = 0.5f;
                }
                isWaitingGrab = false;
                isGrabbing = false;
            }
        }
    }

    public void AnimateCameraPain()
    {
        if (Camera.main)
        {
            Camera.main.GetComponent<Animator>().Play("camera_on_pain");
        }
    }

    /// <summary>
    /// After 1.5 s each anchor snaps to its parent's origin and each joint shortens to 0.1 with
    /// break force 1000; grabs[i] is paired with grabersJoints[i] by index, and destroyed entries
    /// compare equal to null and are skipped.
    /// </summary>
    IEnumerator setNormalGrabJoints()
    {
        yield return new WaitForSeconds(1.5f);
        for (int i = 0; i < grabs.Count; i++)
        {
            if (grabs[i] != null)
            {
                grabs[i].transform.localScale = Vector3.one;
                grabs[i].transform.localPosition = Vector3.zero;
            }
            if (grabersJoints[i] != null)
            {
                grabersJoints[i].breakForce = 1000;
                grabersJoints[i].distance = 0.1f;
            }

        }
    }

    public void Strech(bool activate)
    {
        if (jumpAllowed)
        {
            // Same as Group: 15 in the air, 5 on the ground, set only when called.
            for (int i = 0; i < stretchJoints.Length; i++)
            {
                if (isInAir)
                {
                    stretchJoints[i].frequency = 15f;
                }
                else
                {
                    stretchJoints[i].frequency = 5f;
                }
                stretchJoints[i].enabled = activate;
            }
        }
    }

    public void HandlePartCollision(GameObject part, Collision2D collision)
    {
        // Linear search for the part's index in parts.
        int partNumber = 0;
        for (int i = 0; i < parts.Length; i++)
        {
            if (parts[i] == part)
            {
                partNumber = i;
                break;
            }
        }

        // Any contact not listed in partNotInteractTags ends the round, and only while the state
        // is still normal. Only part index 8 touching a "touch_plate" counts as a win. If the
        // part is not found in parts, the index defaults to 0.
        if (!MatchString(collision.gameObject.tag, partNotInteractTags) && gameState == GameState.normal)
        {
            if (partNumber == 8)
            {
                if (collision.collider.tag == "touch_plate")
                {
                    gameState = GameState.win;
                }
                else
                {
                    gameState = GameState.loose;
                }
            }
            else
            {
                gameState = GameState.loose;
            }
        }
    }

    /// <summary>
    /// Plain text replacement, so other braces are left alone and missing placeholders are skipped:
    /// "Do {0}/{1}" with 2 and 5 gives "Do 2/5".
    /// </summary>
    private string FullChallenegeName(string baseName, int progress, int target)
    {
        string name = baseName;
        if (name.Contains("{0}"))
        {
            name = name.Replace("{0}", progress.ToString());
        }
        if (name.Contains("{1}"))
        {
            name = name.Replace("{1}", target.ToString());
        }
        return name;
    }

    /// <summary>
    /// Exact, case-sensitive match; an empty array matches nothing, so every contact then counts.
    /// </summary>
    private bool MatchString(string value, string[] comparsion)
    {
        for (int i = 0; i < comparsion.Length; i++)
        {
            if (value == comparsion[i])
            {
                return true;
            }
        }
        return false;
    }

}
