/*
 * Drives every registered Animator through one shared AnimatorOverrideController, so writing a
 * clip into a named slot changes it for all of them at once. AddAnimator registers animators and
 * builds that controller. RandomAnimation drops a random clip into the random slot from time to
 * time. PlayDanceAnimation puts a dance clip from MusicController into one of two dance slots, or
 * queues it in waitdance while animators[0] is mid-transition so that Update applies it later.
 * ChangeAnimator swaps the Animator at an index and records where it was, and SynchroAnimation
 * then replays that point on all animators.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AnimationController : MonoBehaviour {
    public RuntimeAnimatorController runtimeAnimatorController;
    /// <summary>
    /// The first AddAnimator call creates this from that animator's controller. Every animator
    /// added afterwards shares this same instance, so any clip written into a slot affects all of
    /// them.
    /// </summary>
    public AnimatorOverrideController overrideController;
    public List<Animator> animators = new List<Animator>();
    /// <summary>
    /// Kept parallel to animators: entry i is the animator first registered at index i, and
    /// ChangeAnimator restores it when passed null.
    /// </summary>
    public List<Animator> defaultanimators = new List<Animator>();
    public List<AnimationClip> randomAnimes;
    public AnimationClip idleAnime;
    public float animeDurationMin = 5f;
    public float animeDurationMax = 10f;
    public string idleName = "idle";
    public string randomName = "random";
    public string danceName = "dance";
    public string dance2Name = "dance2";
    public string idleState = "idle";
    public string randomState = "random";
    public string danceState = "dance";
    public string dance2State = "dance2";

	// Use this for initialization
	void Start () {
        cameraPathController = FindObjectOfType<CameraPathController>();
	}

    /// <summary>
    /// Code of the dance applied since the last idle. PlayDanceAnimation does not reload the same
    /// code and only fires the trigger.
    /// </summary>
    private string danceAnim = string.Empty;
    /// <summary>
    /// Code of a dance waiting for animators[0] to finish a transition; empty means nothing is
    /// queued.
    /// </summary>
    private string waitdance = string.Empty;

    void Update()
    {
        if (waitdance != string.Empty)
        {
            // GetNextAnimatorStateInfo reports normalizedTime 0 when no transition runs, so the
            // queued dance is applied only once animators[0] has settled. The other animators are
            // treated as moving in step with it.
            if (animators[0].GetNextAnimatorStateInfo(0).normalizedTime <= 0)
            {
                // This is the same three-way choice as in PlayDanceAnimation. While one dance slot
                // plays, the new clip goes into the other slot and the change bool is flipped, so
                // the clip in the playing slot is not replaced.
                if (animators[0].GetCurrentAnimatorStateInfo(0).IsName(danceState))
                {
                    overrideController[dance2Name] = musicController.dances[waitdance];
                    for (int i = 0; i < animators.Count; i++)
                    {
                        animators[i].runtimeAnimatorController = overrideController;
                        animators[i].SetBool("change", true);
                    }
                }
                else if (animators[0].GetCurrentAnimatorStateInfo(0).IsName(dance2State))
                {
                    overrideController[danceName] = musicController.dances[waitdance];
                    for (int i = 0; i < animators.Count; i++)
                    {
                        animators[i].runtimeAnimatorController = overrideController;
                        animators[i].SetBool("change", false);
                    }
                }
                else
                {
                    // From idle or random, both dance slots get the clip and the dance trigger
                    // fires. The idle and dance triggers are reset first, which drops any that are
                    // still pending.
                    overrideController[dance2Name] = musicController.dances[waitdance];
                    overrideController[danceName] = musicController.dances[waitdance];
                    for (int i = 0; i < animators.Count; i++)
                    {
                        animators[i].runtimeAnimatorController = overrideController;
                        animators[i].ResetTrigger(idleState);
                        animators[i].ResetTrigger(danceState);
                        animators[i].SetTrigger(danceState);
                    }
                }

                // Clearing waitdance keeps Update from reapplying the dance on later frames.
                danceAnim = waitdance;
                waitdance = string.Empty;
            }
        }

    }

    void OnEnable()
    {
        // The random loop starts only when clips exist, since RandomAnimation indexes into
        // randomAnimes.
        if (randomAnimes.Count > 0)
        {
            StartCoroutine("RandomAnimation");                  
        }
    }

    /// <summary>
    /// Registers an animator in both lists and returns its index for ChangeAnimator; with two
    /// animators already registered, a third call returns 2. On the first call the override
    /// controller is built on this animator's controller. Its idle slot is then filled from
    /// idleAnime, or, if idleAnime is unset, idleAnime is read back from that slot. Each animator
    /// gets the shared controller and AlwaysAnimate culling, so it keeps animating off screen.
    /// </summary>
    public int AddAnimator(Animator animator)
    {
        animators.Add(animator);
        defaultanimators.Add(animator);
        if (overrideController == null)
        {
            overrideController = new AnimatorOverrideController();
            overrideController.runtimeAnimatorController = animator.runtimeAnimatorController;
            if (idleAnime != null)
            {
                overrideController[idleName] = idleAnime;
            }
            else
            {
                idleAnime = overrideController[idleName];
            }           
        }
        int n = animators.Count - 1;
        animators[n].runtimeAnimatorController = overrideController;
        animators[n].cullingMode = AnimatorCullingMode.AlwaysAnimate;
        return n;
    }

    /// <summary>
    /// Target state and normalized time recorded by ChangeAnimator and replayed by
    /// SynchroAnimation.
    /// </summary>
    private string synchroName;
    private float synchroTime;

    //同坐标动画继承
    public void SynchroAnimation()
    {
        // Plays on layer 0 from the values left by the latest ChangeAnimator call that found a
        // clip, so all animators, the swapped one included, restart from the same point.
        for (int i = 0; i < animators.Count; i++)
        {
            animators[i].Play(synchroName,0,synchroTime);
        }
    }

    //同坐标动画重置
    public void PlayIdleAnimation()
    {
        // Clearing danceAnim lets a later PlayDanceAnimation with the same code load it again
        // instead of only firing the trigger.
        waitdance = string.Empty;
        danceAnim = string.Empty;
        for (int i = 0; i < animators.Count; i++)
        {
            animators[i].SetTrigger(idleState);
        }
    }

    public void ChangeAnimator(int index, Animator animator)
    {
        // Stores the state and time to resume. If a transition between idle and random is running it
        // targets the state being entered, using the transition progress as time.
        if (animators[index].GetCurrentAnimatorClipInfo(0).Length>0)
        {
            // This is nonzero only while a transition runs, and then it is the progress into the
            // state being entered.
            float cutime = animators[index].GetNextAnimatorStateInfo(0).normalizedTime;
            synchroName = animators[index].GetCurrentAnimatorClipInfo(0)[0].clip.name;
            if (synchroName == overrideController[randomName].name)
            {
                // Example: the random clip plays with a transition 0.3 done, so the target is
                // idleState at 0.3. With no transition, the target is randomState at the state's
                // own time.
                if (cutime>0)
                {
                    synchroName = idleState;
                    synchroTime = cutime;
                }
                else
                {
                    synchroName = randomState;
                    synchroTime = animators[index].GetCurrentAnimatorStateInfo(0).normalizedTime;
                }
            }
            else if (animators[index].GetCurrentAnimatorStateInfo(0).IsName(danceState) || animators[index].GetCurrentAnimatorStateInfo(0).IsName(dance2State))
            {
                // A dance resumes in the slot it plays, at its own time.
                synchroName = animators[index].GetCurrentAnimatorStateInfo(0).IsName(danceState) ? danceState : dance2State;
                synchroTime = animators[index].GetCurrentAnimatorStateInfo(0).normalizedTime;
            }
            else
            {
                // Any other clip is handled the other way round. A running transition is taken as
                // heading to random, giving randomState at the transition time; otherwise the
                // target is idleState at its own time.
                if (cutime > 0)
                {
                    synchroName = randomState;
                    synchroTime = cutime;
                }
                else
                {
                    synchroName = idleState;
                    synchroTime = animators[index].GetCurrentAnimatorStateInfo(0).normalizedTime;
                }
            }
        }

        // The "change" bool goes over too, so a dance stays in the slot the other animators play.
        bool change = animators[index].GetBool("change");
        // Null restores the animator first registered at this index. The new animator gets the
        // shared controller and culling mode as in AddAnimator.
        if (animator == null)
        {
            animators[index] = defaultanimators[index];
        }
        else
        {
            animators[index] = animator;
        }
        animators[index].runtimeAnimatorController = overrideController;
        animators[index].cullingMode = AnimatorCullingMode.AlwaysAnimate;
        animators[index].SetBool("change", change);
    }

    /// <summary>
    /// Found in Start; RandomAnimation asks it whether to play a random clip.
    /// </summary>
    CameraPathController cameraPathController;
    /// <summary>
    /// Looked up lazily in PlayDanceAnimation; Update reads it only after a dance has been queued
    /// there.
    /// </summary>
    MusicController musicController;

    IEnumerator RandomAnimation()
    {
        // Length of the last random clip played, added to the next wait so the countdown starts
        // after that clip. A 4 s clip and a drawn 7 s duration give an 11 s wait.
        float playtime = 0;
        while (true)
        {
            float animeDuration = Random.Range(animeDurationMin, animeDurationMax);
            yield return new WaitForSeconds(animeDuration+playtime);
            // When IsAction is false, nothing plays, and playtime keeps its last value for the
            // next wait.
            if (cameraPathController.IsAction())
            {
                // Integer Random.Range excludes its upper bound, so value runs from 0 to Count -
                // 1.
                int value = Random.Range(0, randomAnimes.Count);
                playtime = randomAnimes[value].length;
                overrideController[randomName] = randomAnimes[value];
                for (int i = 0; i < animators.Count; i++)
                {
                    animators[i].runtimeAnimatorController = overrideController;
                    animators[i].SetTrigger(randomState);
                }
            }
        }       
    }

    public void PlayDanceAnimation(string code)
    {
        if (musicController == null)
        {
            musicController = FindObjectOfType<MusicController>();
        }
        // Any failed check, including the same code as danceAnim (the dance put in since the last
        // idle), falls through to just firing the dance trigger.
        if (code != danceAnim && musicController.dances.ContainsKey(code) && musicController.dances[code] != null && animators.Count > 0)
        {
            // A dance already queued is replaced, so Update applies only the latest request.
            if (waitdance != string.Empty)
            {
                waitdance = code;
            }
            else
            {
                // Only a transition out of idle goes ahead at once; a transition from any other
                // state queues the dance and returns.
                if (animators[0].GetNextAnimatorStateInfo(0).normalizedTime > 0)
                {
                    if (!animators[0].GetCurrentAnimatorStateInfo(0).IsName(idleState))
                    {
                        waitdance = code;
                        return;
                    }
                }

                danceAnim = code;
                if (animators[0].GetCurrentAnimatorStateInfo(0).IsName(danceState))
                {
                    overrideController[dance2Name] = musicController.dances[code];
                    for (int i = 0; i < animators.Count; i++)
                    {
                        animators[i].runtimeAnimatorController = overrideController;
                        animators[i].SetBool("change", true);
                    }
                }
                else if (animators[0].GetCurrentAnimatorStateInfo(0).IsName(dance2State))
                {
                    overrideController[danceName] = musicController.dances[code];
                    for (int i = 0; i < animators.Count; i++)
                    {
                        animators[i].runtimeAnimatorController = overrideController;
                        animators[i].SetBool("change", false);
                    }
                }
                else
                {
                    overrideController[dance2Name] = musicController.dances[code];
                    overrideController[danceName] = musicController.dances[code];
                    for (int i = 0; i < animators.Count; i++)
                    {
                        animators[i].runtimeAnimatorController = overrideController;
                        animators[i].ResetTrigger(idleState);
                        animators[i].ResetTrigger(danceState);
                        animators[i].SetTrigger(danceState);
                    }
                }
            }
        }
        else
        {
            // Also reached for unknown codes, null clips, or a repeat of danceAnim. The trigger
            // then starts whatever clips the dance slots already hold.
            for (int i = 0; i < animators.Count; i++)
            {
                animators[i].SetTrigger(danceState);

            }
        }
    }

}
