/*
 * Spawns waves of good and bad targets at tagged scene anchors once the shared game state allows a
 * level to start. Update launches the StartLevel coroutine a single time. StartLevel loads
 * difficulty parameters, raises the limits once per round, and for each wave calls DoSeeding and
 * starts InstantiateObjects, waiting RoundDuration between waves and stopping time at the end.
 * DoSeeding redraws a target count, a target list and a set of distinct anchors until each passes
 * its validator, leaving them in TargetList and SelectedAnchors, which InstantiateObjects pairs by
 * index. The GameStateSingleton sheep and wolf counters are raised while targets are picked.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class TargetSeeder : MonoBehaviour
{
    /// <summary>
    /// The constructor values are only defaults; GetDifficultyData replaces them when the level
    /// starts.
    /// </summary>
    public float KeepAliveTime;
    public int MaxSimultaneousTargets;
    public int MinSimultaneousTargets;
    public LevelAnchorTagList LevelAnchors;
    public int MaxSimultaneousGoodGuys;
    public int MaxSimultaneousBadGuys;
    public int MinSimultaneousGoodGuys;
    public int MinSimultaneousBadGuys;
    public int IncrementModifier;
    public float RoundDuration;
    public int NumberOfRounds;
    public int NumberOfSubLevels;
    public GameObject[] LevelTargetObjectList;
    /// <summary>
    /// Every anchor tag from LevelAnchors, filled in Start; SeedAnchors draws distinct entries from
    /// it.
    /// </summary>
    public string[] Anchors;
    /// <summary>
    /// SelectedAnchors[i] is the spawn point for TargetList[i]; DoSeeding sizes both from the same
    /// count.
    /// </summary>
    public string[] SelectedAnchors;
    public GameObject[] TargetList;
    public GameObject LeavesObject;
    public ParticleSystem LeavesEmiter1;
    public ParticleSystem LeavesEmiter2;
    /// <summary>
    /// Round number set by StartLevel and read by the difficulty adjustments and by SeedTargets,
    /// which allows Little and Black targets only from round 3.
    /// </summary>
    public int currentRound;
    public Config configs;
    /// <summary>
    /// Cleared as StartLevel begins, which together with canStartLevel keeps Update from starting
    /// the level twice; nothing in this class sets it back to true.
    /// </summary>
    public bool generateLevel;

    public TargetSeeder()
    {
        this.KeepAliveTime = 4f;
        this.MaxSimultaneousTargets = 4;
        this.MinSimultaneousTargets = 3;
        this.NumberOfRounds = 3;
        this.NumberOfSubLevels = 3;
        this.generateLevel = true;
    }

    public virtual void Start()
    {
        var cameraLevel = GameObject.Find("CameraLevel");
        // The Config loaded here supplies the unlock tables that SeedTargets reads for every wave.
        this.configs = (Config)cameraLevel.GetComponent(typeof(Config));
        configs.LoadSettings();
        GameStateSingleton.Instance.ResetLevelState();
        Anchors = LevelAnchors.MakeAnchorTagList();
    }

    public virtual void Update()
    {
        // StartCoroutine runs StartLevel up to its first yield at once, so both flags are cleared
        // in this same frame and the coroutine starts only once.
        if (GameStateSingleton.Instance.canStartLevel && generateLevel)
            StartCoroutine(StartLevel());
    }

    public virtual IEnumerator StartLevel()
    {
        generateLevel = false;
        GameStateSingleton.Instance.canStartLevel = false;
        this.GetDifficultyData();
        // Rounds and waves both count from 1; with the default 3 rounds of 3 sub-levels that is 9
        // waves, each seeded, spawned and followed by a RoundDuration wait.
        var round = 1;
        while (round <= this.NumberOfRounds)
        {
            currentRound = round;
            GameStateSingleton.Instance.UpdateGeneralLevel(round);
            // Limits rise once per round, before any of that round's waves are seeded.
            this.adjustWaveDifficulty();
            GameStateSingleton.Instance.difficulty = round;
            var wave = 1;
            while (wave <= this.NumberOfSubLevels)
            {
                this.DoSeeding();
                // Spawning runs as its own coroutine, so its 0.1 second staggers overlap the
                // RoundDuration wait instead of adding to it.
                this.StartCoroutine(this.InstantiateObjects(this.SelectedAnchors, this.TargetList));
                GameStateSingleton.Instance.UpdateInternalLevel(wave);
                yield return new WaitForSeconds(this.RoundDuration);
                wave++;
            }
            round++;
        }
        // A timeScale of 0 after the last wave pauses scaled time for the whole game.
        Time.timeScale = 0f;
    }

    public virtual void GetDifficultyData()
    {
        // Every limit set in the constructor or Inspector is overwritten with the parameters for
        // the shared state's currentDifficultyLevel.
        DifficultyParams difficultyParams = GameStateSingleton.Instance.DoDifficulty(GameStateSingleton.Instance.currentDifficultyLevel);
        this.KeepAliveTime = difficultyParams.KeepAliveTime;
        this.MaxSimultaneousTargets = difficultyParams.MaxCharacters;
        this.MinSimultaneousTargets = difficultyParams.MinCharacters;
        this.MaxSimultaneousGoodGuys = difficultyParams.MaxGoodGuys;
        this.MaxSimultaneousBadGuys = difficultyParams.MaxBadGuys;
        this.MinSimultaneousGoodGuys = difficultyParams.MinGoodGuys;
        this.MinSimultaneousBadGuys = difficultyParams.MinBadGuys;
        this.IncrementModifier = difficultyParams.IncrementModifier;
        this.RoundDuration = difficultyParams.RoundTime;
    }

    public virtual void adjustInitialRoundDifficulty()
    {
        if (currentRound != 1)
        {
            return;
        }
        // Acts only in round 1. An accuracy of exactly 1 raises both target limits and both side
        // maxima; 0.5 up to below 1 raises the maximum and the bad guys; anything else, such as
        // 0.3, raises the maximum and the good guys.
        var accuracy = GameStateSingleton.Instance.DeterminePlayerAccuracy();
        if (accuracy == 1)
        {
            this.MaxSimultaneousTargets += 1;
            this.MinSimultaneousTargets += 1;
            this.MaxSimultaneousBadGuys += 1;
            this.MaxSimultaneousGoodGuys += 1;
            return;
        }
        if (!(accuracy < 0.5 || accuracy >= 1))
        {
            this.MaxSimultaneousTargets += 1;
            this.MaxSimultaneousBadGuys += 1;
            return;
        }
        this.MaxSimultaneousTargets += 1;
        this.MaxSimultaneousGoodGuys += 1;
    }

    public virtual void adjustWaveDifficulty()
    {
        // Called once per round, so a KeepAliveTime of 4 becomes 3.95 in round 1, 3.9 in round 2
        // and 3.85 in round 3.
        KeepAliveTime -= 0.05f;
        // Even rounds raise MaxSimultaneousTargets and odd rounds from 3 raise
        // MinSimultaneousTargets. The < 7 test comes before adding, so a maximum of 6 with
        // IncrementModifier 2 ends at 8. Rounds past 3 only run if NumberOfRounds is set above its
        // default.
        if (currentRound == 2)
        {
            if (this.MaxSimultaneousTargets < 7)
            {
                // Rounds 2 and 3 step by IncrementModifier and later rounds by 1; round 2 also
                // adds IncrementModifier to the bad-guy maximum and one second to each wave's
                // wait.
                this.MaxSimultaneousTargets += this.IncrementModifier;
                this.MaxSimultaneousBadGuys += this.IncrementModifier;
                this.RoundDuration += 1f;
            }
        }
        if (currentRound == 4)
        {
            if (this.MaxSimultaneousTargets < 7)
            {
                this.MaxSimultaneousTargets += 1;
                this.MaxSimultaneousGoodGuys += 1;
            }
        }
        if (currentRound == 6)
        {
            if (this.MaxSimultaneousTargets < 7)
            {
                this.MaxSimultaneousTargets += 1;
                this.MaxSimultaneousBadGuys += 1;
            }
        }
        if (currentRound == 8)
        {
            if (this.MaxSimultaneousTargets < 7)
            {
                this.MaxSimultaneousTargets += 1;
                this.MaxSimultaneousGoodGuys += 1;
                this.RoundDuration += 1f;
            }
        }
        if (currentRound == 10)
        {
            if (this.MaxSimultaneousTargets < 7)
            {
                this.MaxSimultaneousTargets += 1;
            }
        }
        if (currentRound == 12)
        {
            if (this.MaxSimultaneousTargets < 7)
            {
                this.MaxSimultaneousTargets += 1;
            }
        }
        if (currentRound == 3)
        {
            if (this.MinSimultaneousTargets < 7)
            {
                this.MinSimultaneousTargets += this.IncrementModifier;
            }
        }
        if (currentRound == 5)
        {
            if (this.MinSimultaneousTargets < 7)
            {
                this.MinSimultaneousTargets += 1;
            }
        }
        if (currentRound == 7)
        {
            if (this.MinSimultaneousTargets < 7)
            {
                this.MinSimultaneousTargets += 1;
            }
        }
        if (currentRound == 9)
        {
            if (this.MinSimultaneousTargets < 7)
            {
                this.MinSimultaneousTargets += 1;
            }
        }
        if (currentRound == 11)
        {
            if (this.MinSimultaneousTargets < 7)
            {
                this.MinSimultaneousTargets += 1;
            }
        }
        // Round 13 has the last step; from round 14 on only KeepAliveTime keeps falling.
        if (currentRound != 13)
        {
            return;
        }
        if (this.MinSimultaneousTargets < 7)
        {
            this.MinSimultaneousTargets += 1;
            return;
        }
    }

    public virtual void DoSeeding()
    {
        var countValid = false;
        var listValid = false;
        var targetCount = 0;
        while (!countValid)
        {
            // Counts are drawn from min to max minus one, while the validator accepts 1 to
            // MaxSimultaneousTargets, so the loop ends once a count in that range comes up; with
            // min 3 and max 5 each draw is 3 or 4.
            targetCount = this.SeedNumberOfTargets(this.MinSimultaneousTargets, this.MaxSimultaneousTargets);
            countValid = this.ValidateNumberOfTargets(targetCount);
        }
        var activeSheep = GameStateSingleton.Instance.numActiveSheep;
        var activeWolves = GameStateSingleton.Instance.numActiveWolves;
        while (!listValid)
        {
            // A rejected draw's counts are taken back, so only the list kept is counted.
            GameStateSingleton.Instance.numActiveSheep = activeSheep;
            GameStateSingleton.Instance.numActiveWolves = activeWolves;
            this.TargetList = this.SeedTargets(targetCount);
            listValid = this.ValidateTargetList(this.TargetList);
        }
        // Anchors are drawn after the list is fixed, one distinct anchor per target.
        this.SelectedAnchors = this.SeedAnchors(targetCount);
    }

    public virtual void DoBushLeavesEmitter(Vector3 position)
    {
        // Looks up the leaves object and both emitters on every call, then places the object
        // relative to the anchor: an anchor at (2, 0, 10) puts it at (2, 1, 9.95).
        LeavesObject = GameObject.Find("LeavesBushParticles");
        var leaves1 = GameObject.FindWithTag("BushLeaveParticles1");
        var leaves2 = GameObject.FindWithTag("BushLeaveParticles2");
        LeavesEmiter1 = (ParticleSystem)leaves1.GetComponent(typeof(ParticleSystem));
        LeavesEmiter2 = (ParticleSystem)leaves2.GetComponent(typeof(ParticleSystem));
        this.LeavesObject.transform.position = position;
        var newPosition = this.LeavesObject.transform.position;
        newPosition.z = position.z - 0.05f;
        this.LeavesObject.transform.position = newPosition;
        newPosition = this.LeavesObject.transform.position;
        newPosition.y = position.y + 1f;
        this.LeavesObject.transform.position = newPosition;
    }

    public virtual IEnumerator InstantiateObjects(string[] Anchors, GameObject[] targets)
    {
        // Anchors here is the parameter, not the field of that name; it must be at least as long
        // as targets, which DoSeeding ensures by sizing both from one count.
        var num = 0;
        while (num < targets.Length)
        {
            // Anchors named Bush get leaves and a shake, and every other anchor takes the tree
            // branch. Each target waits 0.1 seconds before it is spawned, so a wave of 4 appears
            // over about 0.4 seconds.
            if (Anchors[num].Contains("Bush"))
            {
                DoBushLeavesEmitter(GameObject.FindWithTag(Anchors[num]).transform.position);
                LeavesEmiter1.Play();
                LeavesEmiter2.Play();
                GameObject.FindWithTag(Anchors[num]).transform.Find("Bush").animation.Play("BushShake");
                GameObject.FindWithTag(Anchors[num]).transform.Find("Bush").animation.Play("BushShake");
                GameObject.FindWithTag(Anchors[num]).transform.Find("Bush").animation.Play("BushShake");
                yield return new WaitForSeconds(0.1f);
            }
            else
            {
                GameObject.FindWithTag(Anchors[num]).transform.Find("Arvore").transform.Find("A_tronco").transform.Find("grassAnimHolder").renderer.enabled = true;
                GameObject.FindWithTag(Anchors[num]).transform.Find("Arvore").animation.Play("TreeShake");
                ((TextureAnimator)GameObject.FindWithTag(Anchors[num]).transform.Find("Arvore").transform.Find("A_tronco").transform.Find("grassAnimHolder").GetComponent(typeof(TextureAnimator))).PlayByFrame();
                GameObject.FindWithTag(Anchors[num]).transform.Find("Arvore").animation.Play("TreeShake");
                GameObject.FindWithTag(Anchors[num]).transform.Find("Arvore").animation.Play("TreeShake");
                yield return new WaitForSeconds(0.1f);
            }
            var isTree = false;
            var position = default(Vector3);
            var rotation = default(Quaternion);
            var scale = default(Vector3);
            // Tree anchors spawn from the trunk child A_tronco, others from the anchor itself;
            // rotation and scale come from the prefab.
            if (Anchors[num].Contains("Tree"))
            {
                position = GameObject.FindWithTag(Anchors[num]).transform.Find("Arvore").transform.Find("A_tronco").position;
                rotation = targets[num].transform.rotation;
                scale = targets[num].transform.localScale;
                isTree = true;
            }
            else
            {
                position = GameObject.FindWithTag(Anchors[num]).transform.position;
                rotation = targets[num].transform.rotation;
                scale = targets[num].transform.localScale;
            }
            // Offsets stack: the tree-specific shift, then the Bush5 shift, then the Bush4 branch,
            // whose else applies to every anchor other than Bush4, trees included. A good guy at
            // Tree1 with its trunk at (0, 0, 0) ends at (1.5, 8.35, -0.15) after the height lift
            // below.
            if (targets[num].tag.Contains("GoodGuy"))
            {
                if (isTree)
                {
                    var tree = Anchors[num];
                    if (tree != null)
                    {
                        if (tree != "Tree1")
                        {
                            if (tree != "Tree2")
                            {
                                if (tree == "Tree3")
                                {
                                    position.z -= 2.2f;
                                }
                            }
                            else
                            {
                                position.z -= 1f;
                                position.x -= 1.4f;
                                position.y -= 0.2f;
                            }
                        }
                        else
                        {
                            position.z -= 1f;
                            position.x += 1.5f;
                            position.y -= 0.1f;
                        }
                    }
                }
                if (Anchors[num] == "Bush5")
                {
                    position.z -= 0.1f;
                }
                if (Anchors[num] == "Bush4")
                {
                    position.x += 0.3f;
                    position.z += 1f;
                }
                else
                {
                    position.z += 0.85f;
                }
            }
            else
            {
                // Bad guys follow the same layout with slightly different numbers: at Bush5 with
                // the anchor at (0, 0, 0) one lands at (0, 1.7, 0.9).
                if (isTree)
                {
                    var tree = Anchors[num];
                    if (tree != null)
                    {
                        if (tree != "Tree1")
                        {
                            if (tree != "Tree2")
                            {
                                if (tree == "Tree3")
                                {
                                    position.z -= 2.2f;
                                }
                            }
                            else
                            {
                                position.z -= 1.1f;
                                position.x -= 1.4f;
                                position.y -= 0.2f;
                            }
                        }
                        else
                        {
                            position.z -= 1f;
                            position.x += 1.5f;
                            position.y -= 0.2f;
                        }
                    }
                }
                if (Anchors[num] == "Bush5")
                {
                    position.z -= 0.1f;
                }
                if (Anchors[num] == "Bush4")
                {
                    position.y += 0.05f;
                    position.z += 1f;
                }
                else
                {
                    position.z += 1f;
                }
            }
            // Final height lift: tree anchors add 8.45 or 8.35 and others 1.75 or 1.7, with good
            // guys taking the larger value.
            if (targets[num].tag.Contains("GoodGuy"))
            {
                if (isTree)
                {
                    position.y += 8.45f;
                }
                else
                {
                    position.y += 1.75f;
                }
            }
            else if (isTree)
            {
                position.y += 8.35f;
            }
            else
            {
                position.y += 1.7f;
            }
            var clone = (GameObject)UnityEngine.Object.Instantiate(targets[num], position, rotation);
            clone.transform.localScale = scale;
            // Appends a random number from 0 to 999,999,999 to the clone's name.
            clone.name += UnityEngine.Random.Range(0, 1000000000);
            num++;
        }
    }

    public virtual bool ValidateNumberOfTargets(int TargetAmmount)
    {
        var result = default(bool);
        // Zero is rejected, so a wave kept by DoSeeding has at least one target.
        if (TargetAmmount > 0 && TargetAmmount <= this.MaxSimultaneousTargets)
        {
            result = true;
        }
        else
        {
            result = false;
        }
        return result;
    }

    /// <summary>
    /// Integer Random.Range excludes its upper bound, so maxTarget itself is never returned; when
    /// the two are equal, minTarget comes back.
    /// </summary>
    public virtual int SeedNumberOfTargets(int minTarget, int maxTarget) => UnityEngine.Random.Range(minTarget, maxTarget);

    /// <summary>
    /// Candidates are the "Standard" prefabs plus any prefab whose entry in unlockedSheep or
    /// unlockedWolfs begins with "1". A prefab found in both tables is added twice, which doubles
    /// its odds. An empty entry string would throw at row[0].
    /// </summary>
    public virtual GameObject[] SeedTargets(int TargetAmmount)
    {
        GameObject[] result = new GameObject[TargetAmmount];
        Hashtable unlockedSheep = configs.unlockedSheep;
        Hashtable unlockedWolfs = configs.unlockedWolfs;
        string row = null;
        List<GameObject> list = new List<GameObject>();
        var num = 0;
        for (num = 0; num < LevelTargetObjectList.Length; num++)
        {
            if (LevelTargetObjectList[num].name.Contains("Standard"))
            {
                list.Add(LevelTargetObjectList[num]);
            }
            else
            {
                if (unlockedSheep.ContainsKey(LevelTargetObjectList[num].name))
                {
                    row = (string)unlockedSheep[LevelTargetObjectList[num].name];
                    if (row[0] == '1')
                    {
                        list.Add(LevelTargetObjectList[num]);
                    }
                }
                if (unlockedWolfs.ContainsKey(LevelTargetObjectList[num].name))
                {
                    row = (string)unlockedWolfs[LevelTargetObjectList[num].name];
                    if (row[0] == '1')
                    {
                        list.Add(LevelTargetObjectList[num]);
                    }
                }
            }
        }
        bool specialsAllowed = false;
        for (num = 0; num < TargetAmmount; num++)
        {
            // The candidate list must hold at least one entry, since list[pick] would throw on an
            // empty list.
            var pick = UnityEngine.Random.Range(0, list.Count);
            if (currentRound >= 3)
            {
                specialsAllowed = true;
            }
            else
            {
                specialsAllowed = false;
            }
            // Little and Black picks are kept only from round 3 on and only while no earlier pick
            // in this list is one; otherwise RepeatTargetSort swaps in an ordinary candidate, so a
            // list holds at most one of them.
            if (list[pick].name.Contains("Little") || list[pick].name.Contains("Black"))
            {
                if (specialsAllowed)
                {
                    if (ValidateBadGoodGuys(list[pick], result) == 1)
                    {
                        result[num] = list[pick];
                    }
                    else
                    {
                        result[num] = RepeatTargetSort(list.Count, list[pick], list);
                    }
                }
                else
                {
                    result[num] = RepeatTargetSort(list.Count, list[pick], list);
                }
            }
            else
            {
                result[num] = list[pick];
            }
            // Active counters go up at selection time; DoSeeding takes them back when
            // ValidateTargetList rejects the list and it is drawn again.
            if (result[num].name.Contains("Sheep") && !result[num].name.Contains("Little") && !result[num].name.Contains("Black"))
            {
                GameStateSingleton.Instance.numActiveSheep++;
            }
            else if (result[num].name.Contains("Wolf"))
            {
                GameStateSingleton.Instance.numActiveWolves++;
            }
        }
        return result;
    }

    public virtual GameObject RepeatTargetSort(int itemCount, GameObject lastObj, List<GameObject> allItems)
    {
        var found = false;
        var result = lastObj;
        // Redraws until a candidate without Little or Black in its name turns up, so allItems
        // needs at least one such entry; lastObj is only the starting value and is replaced on the
        // first draw.
        while (!found)
        {
            var index = UnityEngine.Random.Range(0, itemCount);
            result = allItems[index];
            if (!result.name.Contains("Little") && !result.name.Contains("Black"))
            {
                found = true;
                break;
            }
        }
        return result;
    }

    public virtual int ValidateBadGoodGuys(GameObject targetObj, GameObject[] currentTargets)
    {
        // Inverts the scan: 1 means no Little or Black target has been picked yet, so the new one
        // may be kept.
        var specials = this.CheckTargetListForSheep(targetObj.name, currentTargets);
        var result = default(int);
        if (specials != 0)
        {
            result = 0;
        }
        else
        {
            result = 1;
        }
        return result;
    }

    public virtual int CheckTargetListForSheep(string sheepName, GameObject[] TargetArray)
    {
        var result = 0;
        if (TargetArray.Length > 0)
        {
            // The array is filled front to back, so the first null slot marks the end of the picks
            // made so far and the scan stops there with 0.
            for (var i = 0; i <= TargetArray.Length - 1; i++)
            {
                if (TargetArray[i] != null)
                {
                    if (TargetArray[i].name.Contains("Little") || TargetArray[i].name.Contains("Black"))
                    {
                        result = 1;
                        break;
                    }
                }
                else
                {
                    result = 0;
                    break;
                }
            }
        }
        return result;
    }

    public virtual bool ValidateTargetList(GameObject[] TargetList)
    {
        var goodGuys = default(int);
        var badGuys = default(int);
        var result = false;
        var badGuysValid = false;
        var goodGuysValid = false;
        // Targets are counted by tag; one carrying neither GoodGuy nor BadGuy counts toward
        // neither side.
        for (var i = 0; i < TargetList.Length; i++)
        {
            if (TargetList[i].tag.Contains("GoodGuy"))
            {
                goodGuys++;
            }
            else if (TargetList[i].tag.Contains("BadGuy"))
            {
                badGuys++;
            }
        }
        // A bad-guy maximum of 0 means no limit, while a good-guy maximum of 0 allows none. With
        // both maxima at 2, a list of 3 bad and 1 good is rejected and DoSeeding draws again.
        if (MaxSimultaneousBadGuys > 0)
        {
            if (badGuys <= MaxSimultaneousBadGuys)
            {
                badGuysValid = true;
            }
        }
        else if (MaxSimultaneousBadGuys == 0)
        {
            badGuysValid = true;
        }
        if (goodGuys <= MaxSimultaneousGoodGuys)
        {
            goodGuysValid = true;
        }
        else
        {
            goodGuysValid = false;
        }
        if (badGuysValid && goodGuysValid)
        {
            result = true;
        }
        else
        {
            result = false;
        }
        return result;
    }

    public virtual String[] SeedAnchors(int TargetAmmount)
    {
        String[] selected = new String[TargetAmmount];
        var isNew = false;
        for (var i = 0; i < TargetAmmount; i++)
        {
            // Each slot redraws until ValidateAnchors finds the anchor not yet chosen, so
            // TargetAmmount may not exceed the number of distinct anchors; with 5 anchors and 3
            // targets, the third slot has 3 free choices.
            var pick = UnityEngine.Random.Range(0, Anchors.Length);
            isNew = this.ValidateAnchors(selected, this.Anchors[pick]);
            if (isNew)
            {
                selected[i] = this.Anchors[pick];
            }
            else
            {
                while (!isNew)
                {
                    pick = UnityEngine.Random.Range(0, Anchors.Length);
                    isNew = this.ValidateAnchors(selected, this.Anchors[pick]);
                }
                selected[i] = this.Anchors[pick];
            }
        }
        return selected;
    }

    public virtual Boolean ValidateAnchors(string[] SelectedAnchors, string item)
    {
        var isNew = true;
        // Unfilled slots are null and never equal a non-null anchor, so they don't block a pick.
        for (var i = 0; i < SelectedAnchors.Length; i++)
        {
            if (SelectedAnchors[i] == item)
            {
                isNew = false;
                break;
            }
        }
        return isNew;
    }
}
