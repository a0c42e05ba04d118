/*
 * Loads songs, their instrumental versions, lyric text and dance clips into dictionaries keyed by
 * song code, and scrolls lyric lines through a column of UI slots in time with the AudioSource.
 * LoadMusic reuses a cached song or runs GetMusicByWWWCor, which fetches every file and then calls
 * stanbyMusic. stanbyMusic fills the slots, picks the clip and rewinds it. FixedUpdate then calls
 * pushLyric each time playback passes lyricTime. currentLyric, lyricCount, lyricTime,
 * lyricLastTime and overflow are shared state between these methods. Each load evicts at most one
 * old song once the cache passes musicsMax.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


[RequireComponent(typeof(AudioSource))]
public class MusicController : MonoBehaviour
{
    public RectTransform[] lyricTrans;
    public RectTransform board;
    private Text[] lyricTexts;
    public AudioSource audioSource;
    private string localPath;
    private string localPath2;

    /// <summary>
    /// Parses lyrics in the [mm:ss.xx]text form. For example, "[01:02.50]Hello" gives 60 + 2.5 =
    /// 62.5 seconds for "Hello", and a third colon part adds hundredths.
    /// </summary>
    [Serializable]
    public class Music
    {
        public AudioClip audioclip;
        public string title;
        public string artist;
        public List<Lyric> lyrics;
        public Music(AudioClip clip, string lyric)
        {
            lyrics = new List<Lyric>();
            title = string.Empty;
            artist = string.Empty;
            audioclip = clip;
            if (lyric != null)
            {
                string[] rawLyrics = lyric.Split('[');
                foreach (var rawLyric in rawLyrics)
                {
                    string[] timeAndLine = rawLyric.Split(']');
                    // Text before the first '[' and pieces with no ']' are dropped.
                    if (timeAndLine.Length > 1)
                    {
                        string[] timeArray = timeAndLine[0].Split(':');
                        if (timeArray.Length > 1)
                        {
                            int minutes = 0;
                            if (int.TryParse(timeArray[0], out minutes))
                            {
                                minutes = 60 * minutes;
                            }
                            else
                            {
                                // The ar/artist and ti/title tags set the metadata and add no
                                // line. Any other non-numeric tag falls through with minutes 0 and
                                // becomes a line timed by its second part, or 0 if that part does
                                // not parse.
                                if (timeArray[0] == "ar" || timeArray[0] == "artist")
                                {
                                    artist = timeArray[1];
                                    continue;
                                }
                                else if (timeArray[0] == "ti" || timeArray[0] == "title")
                                {
                                    title = timeArray[1];
                                    continue;
                                }
                            }
                            float time = 0;
                            float.TryParse(timeArray[1], out time);
                            time += minutes;
                            if (timeArray.Length > 2)
                            {
                                float fraction = 0;
                                if (float.TryParse(timeArray[2], out fraction))
                                {
                                    time += fraction / 100f;
                                }
                            }
                            // Lines are kept in text order and are not sorted, so timing lookups
                            // expect ascending times in the source.
                            lyrics.Add(new Lyric(time, timeAndLine[1]));
                        }
                    }
                }
            }
            // Pads with empty lines at time 0 so that every song has at least two entries.
            while (lyrics.Count < 2)
            {
                lyrics.Add(new Lyric(0, string.Empty));
            }
        }

        /// <summary>
        /// Finds the first line whose time is at or after the given time and returns the one before
        /// it. With times 0, 5 and 10, time 7 gives 1, time 5 gives 0, and time 20 gives 2.
        /// </summary>
        public int GetCurrentLyric(float time)
        {
            int index = 0;
            for (; index < lyrics.Count; index++)
            {
                if (lyrics[index].time >= time)
                {
                    break;
                }
            }
            if (index > 0)
            {
                return index - 1;
            }
            else
            {
                return 0;
            }
        }
    }
    public class Lyric
    {
        public float time;
        public string word;
        public Lyric(float t, string w)
        {
            time = t;
            word = w;
        }
    }


    public Dictionary<string, Music> musics = new Dictionary<string, Music>();
    public Dictionary<string, AnimationClip> dances = new Dictionary<string, AnimationClip>();
    public string currentMusic = string.Empty;
    /// <summary>
    /// The instrumental clip is stored under the song code plus this suffix.
    /// </summary>
    public string inst = "(inst)";
    /// <summary>
    /// Counts both song and instrumental entries, so the default of 10 holds about five songs.
    /// </summary>
    public int musicsMax = 10;
    private int currentLyric;
    private int lyricCount;
    private float lyricTime;
    private float lyricLastTime;
    /// <summary>
    /// Per slot, half of how much the text is wider than the board; a positive value means the line
    /// scrolls.
    /// </summary>
    private float[] overflow;
    public bool isStarted;
    public GameObject camera;
    public bool isInst;
    private MusicMenuController musicMenuController;

    // Use this for initialization
    void Start()
    {
        if (audioSource == null)
        {
            audioSource = GetComponent<AudioSource>();
        }
        if (GetComponentInChildren<Camera>())
        {
            camera = GetComponentInChildren<Camera>().gameObject;
        }
        localPath = ESSetResourcePathBehaviour.CommonResUIPath;
        localPath2 = ESSetResourcePathBehaviour.CommonResPath;
        // lyricTexts and overflow run parallel to lyricTrans, so every slot needs a Text
        // component.
        lyricTexts = new Text[lyricTrans.Length];
        for (int i = 0; i < lyricTrans.Length; i++)
        {
            lyricTexts[i] = lyricTrans[i].GetComponent<Text>();
        }
        overflow = new float[lyricTrans.Length];

        musicMenuController = FindObjectOfType<MusicMenuController>();
    }

    void FixedUpdate()
    {
        if (isStarted && audioSource.isPlaying)
        {
            // Loops so that several lines passed within one step are all pushed; pushLyric returns
            // false when no further push should follow.
            while (audioSource.time >= lyricTime)
            {
                if (!pushLyric())
                {
                    break;
                }
            }
            // The fraction of time from the current line's start to the next line's start: with 10
            // and 14, time 12 gives 0.5. Slot 0 then starts at +overflow and moves left, reaching
            // -overflow at about 0.91.
            float moveTime = (audioSource.time - lyricLastTime) / (lyricTime - lyricLastTime);
            if (overflow[0] > 0)
            {
                lyricTrans[0].anchoredPosition = new Vector2(overflow[0] * (1 - 2.2f * moveTime), lyricTrans[0].anchoredPosition.y);
            }
        }
    }

    public void stanbyMusic(string current = "")
    {
        // An empty argument replays currentMusic; an unknown code returns with nothing changed.
        if (current != string.Empty)
        {
            currentMusic = current;
        }
        if (!musics.ContainsKey(currentMusic))
        {
            return;
        }
        lyricCount = musics[currentMusic].lyrics.Count;
        currentLyric = 0;
        for (int i = 0; i < lyricTexts.Length; i++)
        {
            pushLyric();
        }
        // The instrumental is chosen only while isInst is set and the music menu is hidden, and it
        // needs the code-plus-suffix entry to exist.
        if (isInst && !musicMenuController.musicMenu.activeSelf)
        {
            audioSource.clip = musics[currentMusic + inst].audioclip;
        }
        else
        {
            audioSource.clip = musics[currentMusic].audioclip;
        }
        audioSource.time = 0;
        // Playback tracking stays idle until isStarted is set again.
        isStarted = false;
    }

    /// <summary>
    /// Shifts every slot up by one and writes the next line into the last slot. Once all lines are
    /// used, it runs a tail pass that only shifts and blanks slots.
    /// </summary>
    public bool pushLyric()
    {
        // Stops after currentLyric passes lyricCount plus slot count minus 2; with 5 lines and 3
        // slots, the call at 7 returns false.
        if (currentLyric > lyricCount + lyricTrans.Length - 2)
        {
            return false;
        }
        if (currentLyric > lyricCount - 1)
        {
            // With 3 slots and 5 lines, the pass at currentLyric 5 shifts slots 0 and 1 and blanks
            // slot 2, and the pass at 6 shifts slot 0 and blanks slot 1.
            for (int i = 0; i < lyricTrans.Length - currentLyric + lyricCount - 1; i++)
            {
                lyricTexts[i].text = lyricTexts[i + 1].text;
                lyricTrans[i].sizeDelta = lyricTrans[i + 1].sizeDelta;
                if (overflow[i] != overflow[i + 1])
                {
                    lyricTrans[i].anchoredPosition = new Vector2(lyricTrans[i + 1].anchoredPosition.x, lyricTrans[i].anchoredPosition.y);
                    overflow[i] = overflow[i + 1];
                }
            }
            lyricTexts[lyricTrans.Length - currentLyric + lyricCount - 1].text = string.Empty;
            int nextLyric = currentLyric - lyricTrans.Length + 2;
            if (nextLyric >= lyricCount)
            {
                // Once the last line has reached slot 0, the next boundary is the end of the clip.
                lyricTime = audioSource.clip.length;
            }
            else if (nextLyric >= 0)
            {
                lyricTime = musics[currentMusic].lyrics[nextLyric].time;
            }
            if (nextLyric > 0)
            {
                lyricLastTime = musics[currentMusic].lyrics[nextLyric - 1].time;
            }
            currentLyric++;
            return false;
        }
        int lastSlot = lyricTrans.Length - 1;
        for (int i = 0; i < lastSlot; i++)
        {
            lyricTexts[i].text = lyricTexts[i + 1].text;
            lyricTrans[i].sizeDelta = lyricTrans[i + 1].sizeDelta;
            if(overflow[i] != overflow[i + 1])
            {
                lyricTrans[i].anchoredPosition = new Vector2(lyricTrans[i + 1].anchoredPosition.x, lyricTrans[i].anchoredPosition.y);
                overflow[i] = overflow[i + 1];
            }
        }
        lyricTexts[lastSlot].text = musics[currentMusic].lyrics[currentLyric].word;
        lyricTrans[lastSlot].sizeDelta = new Vector2(lyricTexts[lastSlot].preferredWidth, lyricTrans[lastSlot].sizeDelta.y);
        // A 500-wide line on a 400-wide board gives an overflow of 50 and starts at x 50, with its
        // left edge at the board's edge; narrower lines are centred at 0.
        overflow[lastSlot] = (lyricTrans[lastSlot].sizeDelta.x - board.sizeDelta.x) / 2f;
        if (overflow[lastSlot] > 0)
        {
            lyricTrans[lastSlot].anchoredPosition = new Vector2(overflow[lastSlot], lyricTrans[lastSlot].anchoredPosition.y);
        }
        else
        {
            lyricTrans[lastSlot].anchoredPosition = new Vector2(0, lyricTrans[lastSlot].anchoredPosition.y);
        }
        // After this push slot 0 holds line currentLyric minus slots plus 1, so lyricTime becomes
        // the start of the line after it.
        int lastLyric = currentLyric - lyricTrans.Length + 2;
        if (lastLyric >= 0)
        {
            lyricTime = musics[currentMusic].lyrics[lastLyric].time;
            if (lastLyric > 0)
            {
                lyricLastTime = musics[currentMusic].lyrics[lastLyric - 1].time;
            }
        }
        currentLyric++;
        return true;
    }

    /// <summary>
    /// Only the main code is checked for the cache. Mode 1 starts playback right after the song is
    /// prepared.
    /// </summary>
    public void LoadMusic(string musicpath, string instpath, string lyricpath, string dancepath, string code, int mode = 0)
    {
        if (!musics.ContainsKey(code))
        {
            StartCoroutine(GetMusicByWWWCor(musicpath, instpath, lyricpath, dancepath, code, mode));
        }
        else
        {
            stanbyMusic(code);
            if (mode == 1)
            {
                musicMenuController.PlayMusic();
            }
        }
    }



    public IEnumerator GetMusicByWWWCor(string musicpath, string instpath, string lyricpath, string dancepath, string code, int mode = 0)
    {
        // Relative paths are resolved against the UI resource path; the dance path uses the other
        // resource path.
        if (!musicpath.Contains("://"))
        {
            musicpath = localPath + musicpath;
        }
        WWW www = new WWW(musicpath);
        yield return www;
        // Only a failed song request ends the coroutine; the lyric, instrumental and dance
        // requests each go on to their own handling.
        if (www.error != null)
        {
            www.Dispose();
            yield break;
        }

        if (!lyricpath.Contains("://"))
        {
            lyricpath = localPath + lyricpath;
        }
        WWW www2 = new WWW(lyricpath);
        yield return www2;

        // Another load still running for the same song may have added the code; the later one wins.
        musics[code] = new Music(www.GetAudioClip(), www2.text);

        if (!instpath.Contains("://"))
        {
            instpath = localPath + instpath;
        }
        WWW www3 = new WWW(instpath);
        yield return www3;
        // The instrumental reuses the same lyric text, parsed into its own Music object.
        string codeinst = code + inst;
        if (!musics.ContainsKey(codeinst))
        {
            musics.Add(codeinst, new Music(www3.GetAudioClip(), www2.text));
        }
        else
        {
            musics[codeinst] = new Music(www3.GetAudioClip(), www2.text);
        }

        if (!dancepath.Contains("://"))
        {
            dancepath = localPath2 + dancepath;
        }
        WWW www4 = new WWW(dancepath);
        yield return www4;
        // A failed or empty dance bundle still stores the code with a null clip.
        if (www4.error != null)
        {
            dances[code] = null;
        }
        else
        {
            AssetBundle assetBundle = www4.assetBundle;
            if (assetBundle != null && assetBundle.LoadAllAssets().Length > 0)
            {
                dances[code] = assetBundle.LoadAllAssets()[0] as AnimationClip;
            }
            else
            {
                dances[code] = null;
            }
            if (assetBundle != null)
            {
                // Unloading with false keeps the clip taken from the bundle alive.
                assetBundle.Unload(false);
            }
        }

        stanbyMusic(code);
        if(mode == 1)
        {
            musicMenuController.PlayMusic();
        }


        if (musics.Count > musicsMax)
        {
            foreach (var item in musics.Keys)
            {
                // Evicts the first other song found, along with its dance and instrumental, but
                // never the new or current song. The break is required because the dictionary is
                // changed inside the foreach.
                if (item != code && item != currentMusic && !item.EndsWith(inst))
                {
                    musics.Remove(item);
                    dances.Remove(item);
                    if (musics.ContainsKey(item + inst))
                    {
                        musics.Remove(item + inst);
                    }
                    break;
                }
            }
        }

        // Releases the four requests, then frees assets no longer referenced.
        www.Dispose();
        www2.Dispose();
        www3.Dispose();
        www4.Dispose();
        Resources.UnloadUnusedAssets();
        System.GC.Collect();
    }
}
