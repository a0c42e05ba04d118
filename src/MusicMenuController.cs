/*
 * Drives a song-picking menu for an avatar performance mode and its helpers: usage counters sent
 * to a statistics helper, an FPS and memory overlay, face-tracked pupils, touch rotation of the
 * avatar, and switching between model objects. MusicMenuController loads a JSON song list and a
 * saved JSON selection, builds one row per song, previews a song on the first tap of a row, plays
 * it on a second tap, and on DecideMusic stores it in a recent list and writes the save file.
 * SelectESModelTypeBehaviour turns one model on, resets that model's menus and calls
 * MusicMenuController.ProjectDiva to enter or leave the mode. OperationCount.LoadEvent counts
 * loads down and raises SelectESModelTypeBehaviour's LoadingRoleStatusEvent when the count reaches
 * zero. MusicMenuController's Start must finish its coroutines before the menu methods run, since
 * they read menuData and avatarDataSets.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// Holds menuData, the song list read from JSON, and avatarDataSets, the saved state, whose music
/// field is the chosen song index (negative means none) and whose lastmusic array lists recent
/// choices. Most public methods read both objects, so they expect CreateMenu1 and, when a save
/// exists, LoadAvatarSet to have finished.
/// </summary>
public class MusicMenuController : MonoBehaviour
{
    public GameObject musicUI;
    public GameObject musicItem;
    public GameObject musicMenu;
    public Transform parent;
    public Transform chooseItem;
    public Transform decideItem;
    public Text title;
    /// <summary>
    /// Replaced in CreateMenu1 by a new OperationCount sized to the song count, so a value set in
    /// the inspector is not kept.
    /// </summary>
    public OperationCount operationCount;
    public Slider vloumeSlider;
    public GameObject muteImage;
    public GameObject soundImage;
    public GameObject settingMenu;
    public GameObject originButton;
    public GameObject instButton;

    /// <summary>
    /// A value containing "://" is used as a URL as it stands; any other value is prefixed with
    /// localPath in CreateMenu1, which writes the full path back into this field.
    /// </summary>
    public string menuPath = "MusicMenu.txt";
    /// <summary>
    /// Start makes this absolute under Application.persistentDataPath; an empty value falls back to
    /// "MusicData.txt", so both "" and "MusicData.txt" give persistentDataPath + "/MusicData.txt".
    /// </summary>
    public string savePath = "MusicData.txt";
    public string bgmPath = "ExpressShow/";

    /// <summary>
    /// Length of the recent-songs array; CheckData raises values below 1 to 1 and resets the save
    /// when the stored array has a different length.
    /// </summary>
    public int lastmusics = 5;

    /// <summary>
    /// In seconds. With 0.1, a press at 3.00 s and a release at 3.05 s off the UI close the menu; a
    /// release at 3.20 s leaves it open, so drags don't close it.
    /// </summary>
    public float clickTime = 0.1f;

    /// <summary>
    /// Camera path index used when no song has been chosen and when ProjectDiva enters the mode.
    /// </summary>
    public int defaltCamera = 5;

    private string localPath;

    /// <summary>
    /// Paths LoadImage is downloading now; a second request for the same path waits until the first
    /// one is removed from this list.
    /// </summary>
    private List<string> loadings = new List<string>();

    private CameraController cameraController;
    private CameraPathController cameraPathController;
    private AnimationController animationController;

    private MusicController musicController;

    private MusicMenuData menuData;
    private MusicDataSet avatarDataSets;

    private Text chooseText;
    private Text decideText;

    /// <summary>
    /// Row index of the row being previewed; -1 means none. CreateMusicMenu resets it, so the first
    /// tap on any row after a rebuild is a preview.
    /// </summary>
    private int menu4Index = -1;

    /// <summary>
    /// Row components in display order; a row's position in this list equals its
    /// MenuItem3Event.index.
    /// </summary>
    private List<MenuItem3Event> musicItemEvent = new List<MenuItem3Event>();

    private int isSliding = -1;

    private float crimaxEnd;
    private int musicIndex = -1;
    private string crimaxMusic = string.Empty;

    /// <summary>
    /// Time.time of a press that began off the UI while the menu was open; 0 means no press is
    /// pending.
    /// </summary>
    private float downTime;

    void Start()
    {
        // Resolving the save path here comes before CreateMenu1, which checks whether the file
        // exists.
        if (savePath == string.Empty)
        {
            savePath = Application.persistentDataPath + "/MusicData.txt";
        }
        else
        {
            savePath = Application.persistentDataPath + "/" + savePath;
        }

        // Prefix for the menu file, images and the recorded song path.
        localPath = ESSetResourcePathBehaviour.CommonResUIPath;
        cameraController = FindObjectOfType<CameraController>();
        cameraPathController = FindObjectOfType<CameraPathController>();
        musicController = FindObjectOfType<MusicController>();
        animationController = FindObjectOfType<AnimationController>();

        // Copies the slider's starting value to the audio source and sets the mute or sound icon
        // to match.
        SlidingVolume();

        // Start the coroutine by name; CreateMenu1 then builds the rows and goes on to
        // LoadAvatarSet or RefreshMenu.
        StartCoroutine("CreateMenu1");
    }

    void Update()
    {
        if (musicMenu.activeSelf)
        {
            if (Input.GetMouseButtonDown(0))
            {
                // The pointer is touch 0 when a touch exists, else the mouse (id -1) on a desktop
                // or in the editor.
                if (!EventSystem.current.IsPointerOverGameObject(Input.touchCount > 0 ? Input.GetTouch(0).fingerId : -1))
                {
                    downTime = Time.time;
                }
            }
        }
        // This check runs even when the menu is closed, so a release after closing still clears a
        // pending press.
        if (downTime > 0 && Input.GetMouseButtonUp(0))
        {
            if (Time.time - downTime < clickTime && musicMenu.activeSelf)
            {
                // Only a short tap on the empty area closes the menu; ShowMusicMenu(false) also
                // ends the music and moves the camera.
                ShowMusicMenu(false);
            }
            downTime = 0;
        }
    }

    void OnEnable()
    {
        // OnEnable runs before Start on the first enable. The true branch of ShowMusicMenu only
        // toggles the two menu objects and reads no data, so it works before the menu has loaded.
        ShowMusicMenu(true);
    }

    /// <summary>
    /// 创建菜单1
    /// </summary>
    private IEnumerator CreateMenu1()
    {
        if (!menuPath.Contains("://"))
        {
            menuPath = localPath + menuPath;
        }

        WWW www = new WWW(menuPath);
        yield return www;

        // A failed download and JSON that fails to parse both give an empty MusicMenuData(0, 0),
        // so the menu builds with no rows instead of stopping.
        if (www.error != null)
        {
            menuData = new MusicMenuData(0, 0);
        }
        else
        {
            try
            {
                menuData = JsonUtility.FromJson<MusicMenuData>(www.text);
            }
            catch (System.Exception)
            {
                menuData = new MusicMenuData(0, 0);
            }
        }

        // MusicMenuData.CheckData runs on loaded and fallback data alike, before any of its arrays
        // are read.
        menuData.CheckData();

        // One counter item per song, each made by SetItem with its default of zero change flags.
        operationCount = new OperationCount(gameObject.name, menuData.musics.Length);
        for (int i = 0; i < menuData.musics.Length; i++)
        {
            operationCount.SetItem(i);
        }

        chooseText = chooseItem.GetComponentInChildren<Text>();
        decideText = decideItem.GetComponentInChildren<Text>();

        // A save file leads to LoadAvatarSet; otherwise default data sized to the menu items and
        // lastmusics is used. Both paths end in RefreshMenu.
        if (File.Exists(savePath))
        {
            StartCoroutine("LoadAvatarSet");
        }
        else
        {
            avatarDataSets = new MusicDataSet(menuData.items.Length, lastmusics);
            RefreshMenu();
        }
    }

    public void RecordEvent(bool start)
    {
        // Only a chosen song (music >= 0) can be started; otherwise the music is ended whatever
        // start is.
        if (avatarDataSets.music >= 0)
        {
            if (start)
            {
                cameraController.musicPath = localPath.Replace("jar:file://", string.Empty) + (instButton.activeSelf ? menuData.musics[avatarDataSets.music].instrument : menuData.musics[avatarDataSets.music].song);
                musicController.stanbyMusic(menuData.musics[avatarDataSets.music].name);
                PlayMusic();
                cameraPathController.Play(menuData.musics[avatarDataSets.music].camera);
            }
            else
            {
                EndMusic();
            }
            // The music controller's board is shown only while a recording runs.
            musicController.board.gameObject.SetActive(start);
        }
        else
        {
            EndMusic();
        }
        // The menu closes in every case; the music UI and setting menu are hidden while start is
        // true and shown again when it is false.
        musicMenu.SetActive(false);
        musicUI.SetActive(!start);
        settingMenu.SetActive(!start);
    }

    public void RefreshMenu()
    {
        // With a chosen song, it is loaded with a last argument of 0, while a preview in
        // MusicItem4Event passes 1. Its name becomes the title and its camera path plays before
        // the rows are rebuilt.
        if (avatarDataSets.music >= 0)
        {
            MenuDataMusic musicMenuData = menuData.musics[avatarDataSets.music];
            musicController.LoadMusic(musicMenuData.song, musicMenuData.instrument, musicMenuData.lrc, musicMenuData.anim, musicMenuData.name, 0);
            title.text = musicMenuData.name;
            cameraPathController.Play(menuData.musics[avatarDataSets.music].camera);
        }
        CreateMusicMenu();
    }

    /// <summary>
    /// 加载配置
    /// </summary>
    private IEnumerator LoadAvatarSet()
    {
        WWW www = new WWW("file://" + savePath);
        yield return www;

        if (www.error != null)
        {
            avatarDataSets = new MusicDataSet(menuData.items.Length, lastmusics);
        }
        // If parsing fails, or CheckData throws, default data replaces the save; RefreshMenu then
        // runs in every case.
        try
        {
            avatarDataSets = JsonUtility.FromJson<MusicDataSet>(www.text);
            CheckData();
        }
        catch (System.Exception)
        {
            avatarDataSets = new MusicDataSet(menuData.items.Length, lastmusics);
        }
        RefreshMenu();
    }

    public void ShowMusicMenu(bool enter)
    {
        // The song menu and the setting menu are never shown together.
        musicMenu.SetActive(enter);
        settingMenu.SetActive(!enter);
        if (!enter)
        {
            // Closing ends the music, returns the avatar to idle and moves the camera to the
            // chosen song's path, or to defaltCamera when there is none.
            EndMusic();
            animationController.PlayIdleAnimation();
            if (avatarDataSets.music < 0)
            {
                cameraPathController.Play(defaltCamera);
            }
            else
            {
                cameraPathController.Play(menuData.musics[avatarDataSets.music].camera);
            }
        }
    }

    private IEnumerator LoadImage(string path, Image image)
    {
        // An empty path loads nothing and leaves the image as it is.
        if (path == string.Empty)
        {
            yield break;
        }

        // Yielding 1 waits one frame, so duplicate requests poll every frame until the first
        // download ends.
        while (loadings.Contains(path))
        {
            yield return 1;
        }

        string filepath = path;
        if (!path.Contains("://"))
        {
            filepath = localPath + filepath;
        }

        // The key is the path as given, not the prefixed filepath, so a relative path and its full
        // form count as different keys.
        loadings.Add(path);
        WWW www = new WWW(filepath);
        yield return www;
        loadings.Remove(path);
        // On error the image keeps its current sprite.
        if (www.error != null)
        {
            yield break;
        }
        Texture2D picture = www.texture;
        // The sprite covers the whole texture with its pivot at the centre.
        image.sprite = Sprite.Create(picture, new Rect(0, 0, picture.width, picture.height), new Vector2(0.5f, 0.5f));
    }

    public void ChooseButton()
    {
        ShowMusicMenu(!musicMenu.activeSelf);
    }

    public void CreateMusicMenu()
    {
        // Without a row prefab nothing is rebuilt and the existing rows stay.
        if (musicItem == null)
        {
            return;
        }

        menu4Index = -1;
        // The choose and decide markers are children of rows, so they are moved back under parent
        // before the rows are destroyed; otherwise Destroy would remove them too.
        if (musicItemEvent.Count > 0)
        {
            chooseItem.SetParent(parent, false);
            chooseItem.gameObject.SetActive(false);
            decideItem.SetParent(parent, false);
            decideItem.gameObject.SetActive(false);
            foreach (MenuItem3Event item in musicItemEvent)
            {
                Destroy(item.gameObject);
            }
            musicItemEvent.Clear();
        }

        // Both counters go up once per song, so a row's music index equals its row index here.
        int musicdataIndex = -1;
        int musicchoosedataIndex = avatarDataSets.music;
        int musicmenuIndex = 0;
        for (int i = 0; i < menuData.musics.Length; i++)
        {
            musicdataIndex++;
            GameObject obj = Instantiate(musicItem, parent);
            RectTransform rect = obj.GetComponent<RectTransform>();
            musicItemEvent.Add(obj.GetComponent<MenuItem3Event>());
            musicItemEvent[musicmenuIndex].index = musicmenuIndex;
            musicItemEvent[musicmenuIndex].music = musicdataIndex;
            // Each row moves down by its own height times its index; with a height of 60, row 2
            // ends 120 units below the prefab position.
            rect.anchoredPosition = new Vector2(rect.anchoredPosition.x, rect.anchoredPosition.y - rect.sizeDelta.y * musicmenuIndex);
            // The row of the saved choice gets the choose marker and its name.
            if (musicdataIndex == musicchoosedataIndex)
            {
                chooseItem.SetParent(obj.transform, false);
                chooseItem.gameObject.SetActive(true);
                chooseText.text = menuData.musics[musicdataIndex].name;
            }
            musicItemEvent[musicmenuIndex].text.text = menuData.musics[musicdataIndex].name;
            // The end time in seconds is shown as mm:ss: an end of 185.7 gives (int)185.7 = 185,
            // 185 / 60 = 3 and 185 % 60 = 5, so "03:05".
            musicItemEvent[musicmenuIndex].time.text = string.Format("{0:D2}:{1:D2}", (int)menuData.musics[musicdataIndex].end / 60, (int)menuData.musics[musicdataIndex].end % 60);
            musicmenuIndex++;
        }
        RectTransform parentTransform = parent.GetComponent<RectTransform>();
        // The content height is the prefab height times the row count, so scrolling reaches every
        // row; the position is reset to the top.
        parentTransform.sizeDelta = new Vector2(parentTransform.sizeDelta.x, musicItem.GetComponent<RectTransform>().sizeDelta.y * musicmenuIndex);
        parentTransform.anchoredPosition = new Vector2(0, 0);
    }

    public void MusicItem4Event(int index)
    {
        // The first tap on a row moves the decide marker there, loads that song with a last
        // argument of 1 and plays its camera path.
        if (menu4Index != index)
        {
            menu4Index = index;
            decideItem.SetParent(musicItemEvent[index].transform, false);
            decideItem.gameObject.SetActive(true);
            decideText.text = menuData.musics[musicItemEvent[index].music].name;

            MenuDataMusic musicMenuData = menuData.musics[musicItemEvent[index].music];
            musicController.LoadMusic(musicMenuData.song, musicMenuData.instrument, musicMenuData.lrc, musicMenuData.anim, musicMenuData.name, 1);
            cameraPathController.Play(menuData.musics[musicItemEvent[menu4Index].music].camera);
        }
        else
        {
            // A second tap on the same row starts the song the first tap loaded.
            musicController.stanbyMusic(string.Empty);
            PlayMusic();
            cameraPathController.Play(menuData.musics[musicItemEvent[menu4Index].music].camera);
        }
        // Both taps report the previewed song name to the counter.
        operationCount.ChooseEvent(decideText.text);
    }

    public void PlayMusic()
    {
        // isStarted keeps repeated calls from restarting the audio and the dance animation.
        if (!musicController.isStarted)
        {
            musicController.isStarted = true;
            musicController.audioSource.Play();
            animationController.PlayDanceAnimation(musicController.currentMusic);
        }
    }

    public void StopMusic()
    {       
        if (musicController.isStarted)
        {
            musicController.isStarted = false;
            // Pause rather than stop, so the audio source keeps its position.
            musicController.audioSource.Pause();
            animationController.PlayIdleAnimation();
        }
    }

    public void EndMusic()
    {
        StopMusic();
        musicController.stanbyMusic(string.Empty);       
    }

    public void DecideMusic()
    {
        // This needs a previewed row (menu4Index >= 0) since the last rebuild; a value of -1 would
        // index outside musicItemEvent.
        avatarDataSets.music = musicItemEvent[menu4Index].music;
        title.text = menuData.musics[avatarDataSets.music].name;
        chooseItem.SetParent(musicItemEvent[menu4Index].transform, false);
        chooseItem.gameObject.SetActive(true);
        chooseText.text = title.text;
        decideItem.SetParent(parent, false);
        decideItem.SetParent(musicItemEvent[menu4Index].transform, false);
        EndMusic();

        // Moves the song to the front of the recent list. If it is found at position i, entries 0
        // to i-1 shift down one: [4,7,2,9,1] with song 2 gives [2,4,7,9,1]. The search expects
        // lastmusic to have lastmusics entries, which CheckData ensures for loaded data.
        int i = lastmusics;
        while (--i >= 0)
        {
            if (avatarDataSets.lastmusic[i] == avatarDataSets.music)
            {
                for (int j = i; j > 0; j--)
                {
                    avatarDataSets.lastmusic[j] = avatarDataSets.lastmusic[j - 1];
                }
                avatarDataSets.lastmusic[0] = avatarDataSets.music;
                break;
            }
        }
        // i is below 0 only when the search ran to the end without a match. Then every entry
        // shifts and the last one is dropped: [4,7,2,9,1] with song 5 gives [5,4,7,2,9].
        if (i < 0)
        {
            for (int j = lastmusics - 1; j > 0; j--)
            {
                avatarDataSets.lastmusic[j] = avatarDataSets.lastmusic[j - 1];
            }
            avatarDataSets.lastmusic[0] = avatarDataSets.music;
        }

        operationCount.DecideEvent(title.text);
        // The save is written at once, before the menu closes.
        File.WriteAllText(savePath, JsonUtility.ToJson(avatarDataSets));

        ShowMusicMenu(false);
    }

    public void SetButton(bool show)
    {
        settingMenu.SetActive(show);
    }

    public void InstButton(bool inst)
    {
        // The position and playing state are read before the switch and the position is written
        // back afterwards, so the other track goes on from the same second; play resumes only if
        // it was playing.
        float playTime = musicController.audioSource.time;
        bool playing = musicController.audioSource.isPlaying;
        instButton.SetActive(inst);
        originButton.SetActive(!inst);
        musicController.isInst = inst;
        musicController.stanbyMusic(string.Empty);
        musicController.audioSource.time = playTime;
        if (playing)
        {
            PlayMusic();
        }
    }

    public void SlidingVolume()
    {
        musicController.audioSource.volume = vloumeSlider.value;
        // The icon shows mute only at a volume of exactly 0.
        if (musicController.audioSource.volume > 0)
        {
            muteImage.SetActive(false);
            soundImage.SetActive(true);
        }
        else
        {
            muteImage.SetActive(true);
            soundImage.SetActive(false);
        }
    }

    private float muteVolumn;

    public void MuteButton(bool mute)
    {
        if (mute)
        {
            // Mute keeps the slider value and sets the slider to 0; unmute puts the kept value
            // back. Only the slider value is set here.
            muteVolumn = vloumeSlider.value;
            vloumeSlider.value = 0;
        }
        else
        {
            vloumeSlider.value = muteVolumn;
            muteVolumn = 0.1f;
        }
    }

    public void CheckData()
    {
        if (lastmusics < 1)
        {
            lastmusics = 1;
        }
        // A save whose index array length differs from the menu item count, or whose recent list
        // length differs from lastmusics, is replaced with defaults and written back. For example,
        // a save with 6 index entries against 8 menu items is reset.
        if (avatarDataSets.index.Length != menuData.items.Length || avatarDataSets.lastmusic.Length != lastmusics)
        {
            avatarDataSets = new MusicDataSet(menuData.items.Length, lastmusics);
            File.WriteAllText(savePath, JsonUtility.ToJson(avatarDataSets));
        }
    }

    public void ProjectDiva(bool enter,GameObject obj=null)
    {
        // This can be called from SelectESModelTypeBehaviour, so the camera path controller is
        // looked up here if it is not yet set.
        if (cameraPathController == null)
        {
            cameraPathController = FindObjectOfType<CameraPathController>();
        }
        if (enter)
        {
            // Entering needs a model object with an AnimationController in its children; without
            // one nothing changes. The found controller replaces the one found in Start.
            if (obj!=null)
            {
                animationController = obj.GetComponentInChildren<AnimationController>();
                if (animationController != null)
                {
                    animationController.PlayIdleAnimation();
                    ShowMusicMenu(enter);
                    cameraPathController.Play(defaltCamera);
                }
            }
        }
        else
        {
            // Leaving clears the recorder's song path, ends the music and plays camera path -1.
            cameraController.musicPath = string.Empty;
            EndMusic();
            cameraPathController.Play(-1);
        }

    }
}
/// <summary>
/// Keeps per-song change flags and sends usage records through SetDataStatisticsHelper; it also
/// keeps a load countdown that tells SelectESModelTypeBehaviour when loading has finished.
/// </summary>
public class OperationCount
{
    private string objName;
    private OperationCountItem[] items;

    private int loads;

    public OperationCount(string objectName, int items1Length)
    {
        objName = objectName;
        items = new OperationCountItem[items1Length];
    }

    public void SetItem(int index, int changesLength = 0)
    {
        // Replaces any item at index with fresh flags, all false, of the given length.
        items[index] = new OperationCountItem(changesLength);
    }

    /// <summary>
    /// Items2Event sends the record whose first argument is 5 only when index differs from the
    /// previous call; the record with first argument 0 is sent on every call.
    /// </summary>
    private int _lastPartExtraIndex = -1;
    public void Items1Event(int index)
    {
    }

    public void Items2Event(int index, int index2, string name1, string name2)
    {
        ChangeEvent(index, 0, index2 != 0);
        if (_lastPartExtraIndex != index)
        {
            _lastPartExtraIndex = index;
            SetDataStatisticsHelper.GetInStance().SetESDataStatisticsData(5, index, index2, 0, string.Empty, string.Empty, name1, name2);
        }
        SetDataStatisticsHelper.GetInStance().SetESDataStatisticsData(0, index, index2, 0, string.Empty, string.Empty, name1, name2);
    }

    public void PartsEvent(int index, int index2)
    {
    }

    private int _lastColorIndex = -1;
    public void ColorsEvent(int index, int index2, int colorfrom, string name1, string name2)
    {
        // Flag 1 of the item is set when index2 differs from colorfrom; the statistic is sent only
        // when index differs from the last colour index.
        ChangeEvent(index, 1, index2 != colorfrom);

        if (index != _lastColorIndex)
        {
            _lastColorIndex = index;
            SetDataStatisticsHelper.GetInStance().SetESDataStatisticsData(1, index, 0, 1, string.Empty, string.Empty, name1, name2);
        }
    }

    private int _lastPartIndex = -1;
    public void AdjustsEvent(int index, int index2, string name1, string name2)
    {
        // Sends a record only when the index differs from the previous call's.
        if (index != _lastPartIndex)
        {
            _lastPartIndex = index;
            SetDataStatisticsHelper.GetInStance().SetESDataStatisticsData(1, index, 0, 0, string.Empty, string.Empty, name1, name2);
        }
    }

    public void DecideEvent(string songName)
    {
        SetDataStatisticsHelper.GetInStance().SetESDataStatisticsData(11, 0, 0, 1, string.Empty, songName + "_divaprojectdecide", string.Empty, string.Empty);
    }

    public void ChooseEvent(string songName)
    {
        SetDataStatisticsHelper.GetInStance().SetESDataStatisticsData(11, 0, 0, 1, string.Empty, songName + "_divaprojectchoose", string.Empty, string.Empty);
    }

    public void RandomEvent()
    {
        SetDataStatisticsHelper.GetInStance().SetESDataStatisticsData(6, 0, 0, 1, "0%", string.Empty, string.Empty, string.Empty);
    }
    public void CancelEvent()
    {
        SetDataStatisticsHelper.GetInStance().SetESDataStatisticsData(7, 0, 0, 1, "0%", string.Empty, string.Empty, string.Empty);
    }
    public void ClearEvent()
    {
        SetDataStatisticsHelper.GetInStance().SetESDataStatisticsData(2, 0, 0, 1, "0%", string.Empty, string.Empty, string.Empty);
    }
    public void HideEvent(bool hide)
    {
        if (hide)
        {
            SetDataStatisticsHelper.GetInStance().SetESDataStatisticsData(3, 0, 0, 0, "0%", string.Empty, string.Empty, string.Empty);
        }
        else
        {
            SetDataStatisticsHelper.GetInStance().SetESDataStatisticsData(3, 0, 0, 1, "0%", string.Empty, string.Empty, string.Empty);
        }
    }

    public void RefreshEvent(int load)
    {
        // Sets how many LoadEvent calls are needed before loading counts as finished.
        loads = load;
    }

    /// <summary>
    /// Each call counts down once. After RefreshEvent(3), calls return false, false, true, and then
    /// false while loads stays 0. On reaching zero it raises the event of a
    /// SelectESModelTypeBehaviour with that object's ESModelType, if one is found.
    /// </summary>
    public bool LoadEvent()
    {
        if (loads <= 0)
        {
            return false;
        }
        loads--;
        if (loads == 0)
        {
            SelectESModelTypeBehaviour selectModel = MonoBehaviour.FindObjectOfType<SelectESModelTypeBehaviour>();
            if (selectModel != null)
            {
                selectModel.AddLoadingRoleStatusEventListener(selectModel.ESModelType);
            }
            return true;
        }
        return false;
    }

    public bool IsRefreshing()
    {
        return loads > 0;
    }

    public void ClearItemEvent(int index)
    {
        items[index].ClearChanges();
    }

    public void ChangeEvent(int index, int changeIndex, bool change)
    {
        // The item needs more than changeIndex flags; SetItem's default of zero flags leaves none.
        items[index].changes[changeIndex] = change;
    }

    public bool GetChange(int index)
    {
        return items[index].GetChange();
    }

    public bool GetColorChange(int index)
    {
        // Checks only flags 1 and 2, since the end of 3 is exclusive.
        return items[index].GetChange(1, 3);
    }

    /// <summary>
    /// True as soon as any item has any flag set.
    /// </summary>
    public bool GetChanges()
    {
        int i = 0;
        for (; i < items.Length; i++)
        {
            if (items[i].GetChange())
            {
                break;
            }
        }
        if (i != items.Length)
        {
            return true;
        }
        return false;
    }

    public string GetChangePercent()
    {
        int changeCount = 0;
        for (int i = 0; i < items.Length; i++)
        {
            if (items[i].GetChange())
            {
                changeCount++;
            }
        }

        // The share of items with any flag set, formatted with "p": 3 of 8 gives 0.375, shown as a
        // percentage in the current culture. With no items the division is 0/0, which gives NaN.
        return (System.Convert.ToDouble(changeCount) / System.Convert.ToDouble(items.Length)).ToString("p");
    }

    public class OperationCountItem
    {
        public bool[] changes;

        public OperationCountItem(int chagesLength = 0)
        {
            changes = new bool[chagesLength];
            ClearChanges();
        }

        public void ClearChanges()
        {
            for (int i = 0; i < changes.Length; i++)
            {
                changes[i] = false;
            }
        }

        /// <summary>
        /// True if any flag from start to the end of the array is set; a start at or past the
        /// length gives false.
        /// </summary>
        public bool GetChange(int start = 0)
        {
            int i = start;
            for (; i < changes.Length; i++)
            {
                if (changes[i])
                {
                    break;
                }
            }
            if (i != changes.Length)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// end is exclusive and must not exceed the flag count.
        /// </summary>
        public bool GetChange(int start, int end)
        {
            int i = start;
            for (; i < end; i++)
            {
                if (changes[i])
                {
                    break;
                }
            }
            if (i != end)
            {
                return true;
            }
            return false;
        }
    }
}

/// <summary>
/// 性能报告
/// </summary>
public class PerformanceReport : MonoBehaviour
{
    public Text text;
    /// <summary>
    /// Seconds between samples.
    /// </summary>
    public float frequency = 0.2f;
    /// <summary>
    /// File name prefix for saved reports; an empty value turns saving off.
    /// </summary>
    public string path;
    /// <summary>
    /// Samples written per file.
    /// </summary>
    public int length = 300;

    private string report;
    private int count;

    void OnEnable()
    {
        if (text == null)
        {
            text = GetComponent<Text>();
        }
        // The report path is made absolute on the first enable; a later enable finds it so
        // already.
        if (path != string.Empty && !path.StartsWith(Application.persistentDataPath + "/"))
        {
            path = Application.persistentDataPath + "/" + path;
        }
        StartCoroutine("GetPerformance");
        // Samples gathered before a disable are discarded on each enable.
        report = string.Empty;
        count = 0;
    }

    /// <summary>
    /// 获取性能信息
    /// </summary>
    IEnumerator GetPerformance()
    {
        while (true)
        {
            // Frames are counted over real time, so 12 frames in 0.2 s give 60 FPS.
            int lastFrameCount = Time.frameCount;
            float lastTime = Time.realtimeSinceStartup;
            yield return new WaitForSeconds(frequency);
            float timeSpan = Time.realtimeSinceStartup - lastTime;
            int frameCount = Time.frameCount - lastFrameCount;
            float FramesPerSec = (Mathf.RoundToInt(frameCount / timeSpan));
            float CpuUsage = 0;
            float Memory = 0;
            // Total allocated bytes become whole megabytes by integer division: 157,286,400 bytes
            // give 150.
            Memory = Mathf.RoundToInt(UnityEngine.Profiling.Profiler.GetTotalAllocatedMemory() / 1024 / 1024);
            text.text = " FPS: " + FramesPerSec.ToString() + "\r\n";
            text.text += " CPU: " + CpuUsage.ToString() + "\r\n";
            text.text += " MEM: " + Memory.ToString();

            if (path != string.Empty)
            {
                // One tab-separated line per sample.
                report += FramesPerSec.ToString() + "\t" + CpuUsage.ToString() + "\t" + Memory.ToString() + "\r\n";
                count++;
                if (count >= length)
                {
                    // The file-time suffix gives each batch its own file; with a frequency of 0.2
                    // and a length of 300, a file is written about every 60 seconds.
                    File.WriteAllText(path + System.DateTime.Now.ToFileTime().ToString() + ".txt", report);
                    report = string.Empty;
                    count = 0;
                }
            }
        }
    }
}

/// <summary>
/// Scales and turns a pupil from face-tracking data for face faceid, and falls back to the rest
/// pose whenever that face has no data.
/// </summary>
public class PupilController : MonoBehaviour
{
    /// <summary>
    /// The rest rotation, position and scale are captured in Awake and restored whenever tracking
    /// is unavailable.
    /// </summary>
    private Quaternion m_rotation0;

    private Vector3 m_position0;

    private Vector3 m_scale0;

    public GetMutilPeopleFaceIdBehaviour _getMutilPeopleFaceIdBehaviour;

    public Renderer renderer;

    private int faceid;

    /// <summary>
    /// The last applied pupil position; only the first value is used in the change threshold.
    /// </summary>
    private float[] last_pupil_pos = new float[2];

    /// <summary>
    /// With a limit of 0.1 and a last value of 0.3, a new value of 0.35 is ignored and 0.45 is
    /// applied.
    /// </summary>
    public float limit = 0.1f;

    /// <summary>
    /// Rotation in degrees per unit of horizontal pupil value: a value of 0.5 with a speed of 12
    /// turns the pupil -6 degrees about its local Y axis.
    /// </summary>
    public float speed = 12;

    /// <summary>
    /// Entry of the face's expression data that drives the pupil scale, multiplied by factor.
    /// </summary>
    public int index = 16;

    public float factor = 0.08f;

    void Awake()
    {
        if (_getMutilPeopleFaceIdBehaviour == null)
        {
            _getMutilPeopleFaceIdBehaviour = GetComponentInParent<GetMutilPeopleFaceIdBehaviour>();
        }
        if (_getMutilPeopleFaceIdBehaviour)
        {
            // Without the parent behaviour, faceid stays 0.
            faceid = _getMutilPeopleFaceIdBehaviour.FaceId;
        }
        // Replaced by the child lookup even when set in the inspector.
        renderer = GetComponentInChildren<Renderer>();
        m_rotation0 = transform.localRotation;
        m_position0 = transform.localPosition;
        m_scale0 = renderer.transform.localScale;
        last_pupil_pos[0] = 0;
        last_pupil_pos[1] = 0;
    }


    void Update()
    {
        // The rest pose is restored when the plugin is not ready, when faceid is not below
        // m_need_blendshape_update, or when fu_IsTracking() reports no more faces than faceid.
        if (FaceunityWorker.instance == null || FaceunityWorker.instance.m_plugin_inited == 0)
        {
            transform.localRotation = m_rotation0;
            transform.localPosition = m_position0;
            renderer.transform.localScale = m_scale0;
            return;
		}
		if (faceid>= FaceunityWorker.instance.m_need_blendshape_update)
        {
            transform.localRotation = m_rotation0;
            transform.localPosition = m_position0;
            renderer.transform.localScale = m_scale0;
            return;
        }

        if (FaceunityWorker.fu_IsTracking() <= faceid)
        {
            transform.localRotation = m_rotation0;
            transform.localPosition = m_position0;
            renderer.transform.localScale = m_scale0;
            return;
        }

        if (renderer != null)
        {
            // The scale shrinks equally on all axes: a value of 0.5 with a factor of 0.08 takes
            // 0.04 off each axis.
            float size = FaceunityWorker.instance.m_expression[faceid].m_data[index] * factor;
            renderer.transform.localScale = new Vector3(m_scale0.x - size, m_scale0.y - size, m_scale0.z - size);
        }

        float[] pupil_pos = FaceunityWorker.instance.m_pupil_pos[faceid].m_data;
        if (pupil_pos == null)
        {
            return;
        }

        float change = pupil_pos[0] - last_pupil_pos[0];
        // Small horizontal moves leave the rotation as it is, which keeps the pupil from
        // jittering.
        if (change < limit && change > -limit)
        {
            return;
        }

        // Resetting before Rotate makes the turn measured from the rest pose, not added to the
        // last one.
        transform.localRotation = m_rotation0;
        transform.localPosition = m_position0;

        transform.Rotate(0f, -pupil_pos[0] * speed, 0f);

        last_pupil_pos[0] = pupil_pos[0];
        last_pupil_pos[1] = pupil_pos[1];
    }
}

/// <summary>
/// A one-finger drag turns the avatar, and it eases back to its starting rotation once no finger is
/// down.
/// </summary>
public class RotateAvatar : MonoBehaviour
{
    private Quaternion origin;

    public float ReturnRotateSpeed = 2;
    public float RotateSpeed = 0.5f;


    void Start()
    {
        origin = this.transform.rotation;
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.touchCount <= 0 || Input.GetTouch(0).phase == TouchPhase.Ended)
        {
            // Each frame covers a share deltaTime × ReturnRotateSpeed of the remaining angle; at
            // 60 FPS with a speed of 2 that is about 3.3%, so the return is gradual.
            this.transform.rotation = Quaternion.Slerp(this.transform.rotation, origin, Time.deltaTime * ReturnRotateSpeed);
        }
        else if (!EventSystem.current.IsPointerOverGameObject(Input.GetTouch(0).fingerId))
        {
            if (Input.GetTouch(0).phase == TouchPhase.Moved)
            {
                // A horizontal drag of 20 pixels with a speed of 0.5 turns the avatar by -10
                // degrees about its local Y axis; drags that begin over UI are ignored.
                this.transform.Rotate(Vector3.down * Input.GetTouch(0).deltaPosition.x * RotateSpeed);
            }
        }
    }
}

/// <summary>
/// Carries the model type of a finished load to LoadingRoleStatusEvent handlers.
/// </summary>
public class LoadingRoleStatusEventArgs
{
    public ESModelType Arg0;

    public LoadingRoleStatusEventArgs(ESModelType arg0)
    {
        Arg0 = arg0;
    }
}
/// <summary>
/// Switches the active model among ModelObjSet, whose indices are cast to ESModelType. After
/// DelayTime it calls DllImportHelper.GetLoadingInitStatus for types whose load event has fired.
/// </summary>
public class SelectESModelTypeBehaviour : MonoBehaviour
{
    public delegate void LoadingRoleStatusEventHandler(object sender, LoadingRoleStatusEventArgs e);
    public event LoadingRoleStatusEventHandler LoadingRoleStatusEvent;

    public ESModelType ESModelType;

    /// <summary>
    /// Set by OnLoadingRoleStatusEvent once a load event for that type has arrived, and never
    /// cleared.
    /// </summary>
    private bool _isLoadFamaleFlag;
    private bool _isLoadManFlag;

    public List<GameObject> ModelObjSet = new List<GameObject>();

    public float DelayTime = 1.5f;

    bool _isEnterDivaProject;

    /// <summary>
    /// Indexed like ModelObjSet: entry i belongs to model i.
    /// </summary>
    public List<GameObject> ModelByDivaMenuObj = new List<GameObject>();

    private bool _isFirstSelectModel;

    // Use this for initialization
    void Start()
    {
        // Subscribes its own handler, so events raised before Start reach no one.
        LoadingRoleStatusEvent += OnLoadingRoleStatusEvent;

    }

    /// <summary>
    /// 模型选择
    /// </summary>
    /// <param name="type">0:女生 1:男生</param>
    public void SelectModelAction(int type)
    {
        // Only the model at type is turned on; a type out of range turns every model off and does
        // nothing else.
        if (ModelObjSet.Count > 0)
        {
            for (int i = 0; i < ModelObjSet.Count; i++)
            {
                if (type != i)
                {
                    ModelObjSet[i].SetActive(false);
                }
                else
                {
                    // The cast assumes the list order matches the ESModelType values.
                    ESModelType = (ESModelType)i;
                    ModelObjSet[i].SetActive(true);

                    ResetMenuAction(ModelObjSet[i]);

                    // Here the menu object of the chosen model is shown and the others are hidden.
                    if (ModelByDivaMenuObj != null)
                    {
                        for (int j = 0; j < ModelByDivaMenuObj.Count; j++)
                        {
                            if (i != j)
                            {
                                ModelByDivaMenuObj[j].SetActive(false);
                            }
                            else
                            {
                                ModelByDivaMenuObj[j].SetActive(true);
                            }
                        }
                    }

                    SetDataStatisticsHelper.GetInStance().ClearInstances();

                    MusicMenuController musicMenu = FindObjectOfType<MusicMenuController>();
                    if (musicMenu != null)
                    {
                        // With false, ProjectDiva ignores the object and only leaves the mode.
                        musicMenu.ProjectDiva(false, ModelObjSet[i].gameObject);
                    }

                    // Runs after DelayTime seconds; nothing happens unless this type's load event
                    // has already fired.
                    Invoke("DelayLoaingStatus", DelayTime);
                }
            }
        }
    }

    public void SelectModelByDivaAction(int type)
    {
        if (ModelObjSet.Count > 0)
        {
            for (int i = 0; i < ModelObjSet.Count; i++)
            {
                if (type != i)
                {
                    ModelObjSet[i].SetActive(false);
                }
                else
                {
                    ESModelType = (ESModelType)i;
                    ModelObjSet[i].SetActive(true);
					// The camera is left alone because ProjectDiva(true) plays defaltCamera next.
					ResetMenuAction(ModelObjSet[i], false);
					
					ShaowDivaProject(i);

                    // Marks the mode as entered so that ExitModelByDivaAction acts.
                    _isEnterDivaProject = true;
                    
                    MusicMenuController musicMenu = FindObjectOfType<MusicMenuController>();
                    if (musicMenu != null)
                    {
                        musicMenu.ProjectDiva(true, ModelObjSet[i].gameObject);
                    }
                    Invoke("DelayLoaingStatus", DelayTime);
                }
            }
        }
    }

    /// <summary>
    /// Turns off the menu object at index i and turns on every other one.
    /// </summary>
    private void ShaowDivaProject(int i)
    {
        if (ModelByDivaMenuObj != null)
        {
            for (int j = 0; j < ModelByDivaMenuObj.Count; j++)
            {
                if (i == j)
                {
                    ModelByDivaMenuObj[j].SetActive(false);
                }
                else
                {
                    ModelByDivaMenuObj[j].SetActive(true);
                }
            }
        }
    }

    public void ExitModelByDivaAction(string flag)
    {
        // Acts only after SelectModelByDivaAction and clears the mark either way. Flag "0" leaves
        // the mode; any other flag calls ProjectDiva(true, null), which changes nothing because
        // obj is null.
        if (_isEnterDivaProject)
        {
            MusicMenuController musicMenu = FindObjectOfType<MusicMenuController>();
            if (musicMenu != null)
            {
                musicMenu.ProjectDiva((flag == "0" ? false : true), null);
            }
            _isEnterDivaProject = false;
        }
    }

    private void DelayLoaingStatus()
    {
        if (ESModelType == ESModelType.Female)
        {
            if (_isLoadFamaleFlag)
            {
                DllImportHelper.GetLoadingInitStatus();
            } 
        }
        else
        {
            if (_isLoadManFlag)
            {
                DllImportHelper.GetLoadingInitStatus();
            }
        }
    }

    private void DelayLoaingStatusFirst()
    {
        DllImportHelper.GetLoadingInitStatus();
    }

    /// <summary>
    /// Schedules an unconditional status call after DelayTime and marks the type as loaded, so
    /// later model switches to it also make the call.
    /// </summary>
    private void OnLoadingRoleStatusEvent(object sender, LoadingRoleStatusEventArgs e)
    {
        Invoke("DelayLoaingStatusFirst", DelayTime);
        if (e.Arg0 == ESModelType.Female)
        {
            _isLoadFamaleFlag = true;
        }
        else if (e.Arg0 == ESModelType.Male)
        {
            _isLoadManFlag = true;
        }
    }

    private void ResetMenuAction(GameObject obj, bool isChangeCamera = true)
    {
        // A null object is skipped, with no menu or camera reset.
        if (obj == null)
        {
            return;
        }
        SwitchController switchController = obj.GetComponentInChildren<SwitchController>();
        if (switchController != null)
        {
            // Puts the switch back to 0, returns the avatar menu from its second level, shows it,
            // and sets the model's own AnimationController to idle.
            switchController.Switch(0);
        }
        AvatarMenuController avatarMenuController = obj.GetComponentInChildren<AvatarMenuController>();
        if (avatarMenuController != null)
        {
            avatarMenuController.EnterMenu2(false);
            avatarMenuController.HideMenu(false);
        }
        // Only the object itself is searched here, not its children.
        AnimationController animationController = obj.GetComponent<AnimationController>();
        if (animationController != null)
        {
            animationController.PlayIdleAnimation();
        }
        // Camera path -1 plays only when isChangeCamera is true.
        if (isChangeCamera)
        {
            FindObjectOfType<CameraPathController>().Play(-1);
        }
    }

    public void AddLoadingRoleStatusEventListener(ESModelType arg0)
    {
        // Raises LoadingRoleStatusEvent with arg0 rather than adding a listener; with no
        // subscribers nothing happens.
        if (this.LoadingRoleStatusEvent != null)
        {
            this.LoadingRoleStatusEvent(this, new LoadingRoleStatusEventArgs(arg0));
        }
    }
}
