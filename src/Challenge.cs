/*
 * Describes one challenge measured on a single JumpStats value (score, backflips, frontflips or
 * air time) and tracks progress toward target. CheckProgress picks the stat and SetResult either
 * accumulates it over jumps (total) or takes it from this jump alone (oneJump), caps progress at
 * target and flags completion, after which progress is saved to PlayerPrefs. GetFullName fills {0}
 * with progress and {1} with target in the task text.
 */
using UnityEngine;

[System.Serializable]
public class Challenge
{
    public enum ChallengeStat { score, backflips, frontflips, airTime }
    public enum ChallengeType { total, oneJump }

    [HideInInspector]
    public string challengeTask;
    public int reward;
    public int target;
    [HideInInspector]
    public int progress;
    public ChallengeType challengeType;
    public ChallengeStat challengeStat;

    bool result;

    public bool CheckProgress(JumpStats stats)
    {
        // Cleared first so a pass that does not reach target reports false.
        result = false;

        switch (challengeStat)
        {
            case ChallengeStat.score: SetResult(stats, (jumpStats) => { return jumpStats.score; }); break;
            case ChallengeStat.backflips: SetResult(stats, (jumpStats) => { return jumpStats.backflips; }); break;
            case ChallengeStat.frontflips: SetResult(stats, (jumpStats) => { return jumpStats.frontflips; }); break;
            // The cast truncates air time toward zero, so 2.9 counts as 2.
            case ChallengeStat.airTime: SetResult(stats, (jumpStats) => { return (int)jumpStats.airTime; }); break;

        }
        SaveChallengeProgress();
        return result;
    }

    void SetResult(JumpStats _stats, ScoreDelegate scoreDelegate)
    {
        if (challengeType == ChallengeType.total)
        {
            progress += Mathf.RoundToInt(scoreDelegate(_stats));
        }
        else if (challengeType == ChallengeType.oneJump)
        {
            // For oneJump, progress is replaced each call, so an earlier better jump is not kept
            // unless it already completed the challenge.
            progress = Mathf.RoundToInt(scoreDelegate(_stats));
        }

        // Example: total type, target 10, progress 8 plus a jump scoring 5 gives 13, which is
        // clamped to 10 and reported complete.
        if (progress >= target)
        {
            progress = target;
            result = true;
        }
    }

    public string GetFullName()
    {
        string task = challengeTask;
        if (task.Contains("{0}"))
        {
            task = task.Replace("{0}", progress.ToString());
        }
        if (task.Contains("{1}"))
        {
            task = task.Replace("{1}", target.ToString());
        }
        return task;
    }

    public void SaveChallengeProgress()
    {
        // Every challenge writes this same key, so the stored value is the progress of whichever
        // challenge was checked last.
        PlayerPrefs.SetInt("challengeProgress", progress);
    }

    private delegate int ScoreDelegate(JumpStats stats);
}
