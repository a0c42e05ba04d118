/*
 * Drives an avatar customisation menu in Unity. At startup a coroutine downloads the menu
 * definition (JSON) and builds a column of item buttons. It then loads or creates the saved avatar
 * JSON, and RefreshMenu pushes every stored choice to AvatarMaker. Picking an item opens a
 * second-level list, and the chosen entry is applied through SwitchMethod. Part sliders and colour
 * swatches on the adjust board edit the shared avatarDataSets record, and SaveData writes that
 * record to disk and pushes a JSON snapshot into the undo buffer. The indexes menu1Index,
 * menu2Index, partIndex and colorIndex hold the open selection, with -1 meaning none.
 * operationCount tracks pending loads, and while IsRefreshing is true, random and undo requests
 * are refused.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Public fields are wired in the scene. Every private array and index below is rebuilt at runtime
/// from menuData and avatarDataSets, so none of them holds meaningful state before the CreateMenu1
/// coroutine has finished.
/// </summary>
public class AvatarMenuController : MonoBehaviour
{
    /// <summary>
    /// Unless the value contains "://", CreateMenu1 prefixes it with localPath, so a plain file
    /// name is resolved against the shared resource folder.
    /// </summary>
    public string menuPath = "AvatarMenu.txt"; // アバター部品メニューのファイルパス
    /// <summary>
    /// Start rewrites this to a full path under Application.persistentDataPath. An empty value
    /// falls back to "AvatarData.txt" in that folder.
    /// </summary>
    public string savePath = "AvatarData.txt"; // アバターデータのセーブファイルパス

    /// <summary>
    /// CreateMenu1 reads the menu file and builds buttons only when this prefab is assigned.
    /// </summary>
    public GameObject menuItem1; // アバター部品メニューの項目のプレハブ
    public GameObject menuItem2; // アバター部品メニューの項目のプレハブ
    /// <summary>
    /// When this prefab is null, CreateMenu3 returns without building a parts list.
    /// </summary>
    public GameObject menuItem3; // パーツ選択メニューの項目のプレハブ
    /// <summary>
    /// When this prefab is null, CreateMenu4 returns without building colour swatches.
    /// </summary>
    public GameObject menuItem4; // カラー選択メニューの項目のプレハブ
    public GameObject arrowPrefab; // 二段メニューの矢印フレームのプレハブ

    public GameObject menu2; // 二段メニュー
    public Transform parent1; // アバター部品メニューの部品親のトランスフォーム
    public Transform parent2; // アバター部品メニューの部品親のトランスフォーム
    public Transform parent3; // パーツ選択メニューの部品親のトランスフォーム
    public Transform parent4; // カラー選択メニューの部品親のトランスフォーム
    public GameObject menu; // アバター部品メニュー
    public GameObject showButton; // 表示アバター部品メニューボタン
    public Toggle clearButton; // アバターをリセットボタン
    public Toggle cancelButton; // アバター戻すボタン
    public Toggle randomButton; // ランダムボタン
    public float hideAnimeTime = 0.3f; // 表示アバター部品メニューアニメーション時間
    public GameObject adjustBoard; // 調整ボード
    public GameObject adjustMenu; // 調整メニュー
    public GameObject colorMenu; // カラー選択メニュー
    public Toggle adjustButton; // 調整メニュータブ
    public Toggle colorButton; // カラー選択メニュータブ
    public GameObject partMenu; // パーツ選択メニュー
    public GameObject sliderMenu; // スライダーメニュー
    /// <summary>
    /// Indexes 0 to 2 mark the three slider areas that ChangeStatusButton switches between. Indexes
    /// 3 and 4 are shown by MenuItem4Event for the "_AlphaScale" and "_Value" colour slider kinds.
    /// </summary>
    public GameObject[] sliderButton; // スライダーの切り替えボタン
    public Toggle[] sliderButtonToggle; // スライダーの切り替えボタンのトグル
    /// <summary>
    /// slider[0] and slider[1] are the two part sliders of the active area, and slider[2] is the
    /// colour-value slider.
    /// </summary>
    public Slider[] slider; // スライダー
    /// <summary>
    /// Entries 0 to 3 step the two part sliders, two buttons per slider. Entries 4 and 5 step the
    /// colour slider. UpDownButton treats an even index as "decrease".
    /// </summary>
    public Toggle[] updownButton; // 小さくするか大きくするかのスィッチ
    /// <summary>
    /// Labels 0 to 3 belong to the part sliders and label 4 to the colour slider. Their sprites are
    /// taken from sliderPicture.
    /// </summary>
    public Image[] sliderWord; // 上下下左右
    /// <summary>
    /// ChangeStatusButton picks a part-slider label as sliderType*2+j. The colour label uses
    /// entries 18 and 19.
    /// </summary>
    public Sprite[] sliderPicture; // 上下下左右
    public GameObject returnButton; // スライダーメニューに戻るボタン
    /// <summary>
    /// CreateMenu2 shows this row when an item's entries change type partway through the list. It
    /// moves the list container down by one row while the row is visible.
    /// </summary>
    public GameObject firstLine;
    /// <summary>
    /// Passed to the AvatarDataSets constructor. This class only reads and writes sets[setsIndex].
    /// </summary>
    public int sets = 1; // アバターデータセットの数
    public string shaderName = "Custom/ColorGradation_HSV";
    private AvatarMaker avatarMaker; // アバター生成スクリプト
    public OperationCount operationCount; // 操作履歴カウントスクリプト
    private CameraPathController cameraPathController;
    /// <summary>
    /// Sample files are numbered from 0 to maxSaves-1. SaveSample wraps the counter with a modulo,
    /// so the oldest sample is overwritten.
    /// </summary>
    public int maxSaves = 50; // 最大サンプル数
    /// <summary>
    /// An empty value is derived from savePath without ".txt". SaveSample and LoadSample append a
    /// slot number and ".txt".
    /// </summary>
    public string randomPath = String.Empty; // ランダムサンプルのファイルパス
    /// <summary>
    /// A press off the UI that is released faster than this many seconds counts as a tap and closes
    /// the open second-level menu.
    /// </summary>
    public float clickTime = 0.1f; // クリックを判断する押し下げ時間
    /// <summary>
    /// Before loading, this value sets the undo buffer size: cancelDataSets gets cancels+1 slots,
    /// so the default of 1 gives a single step back. After that it counts the valid snapshots,
    /// starting at 1 and capped at the buffer length by SaveData.
    /// </summary>
    public int cancels = 1; // キャンセル回数

    /// <summary>
    /// Paths of images being downloaded. LoadImage waits while its path is listed, so only one
    /// download per path runs at a time.
    /// </summary>
    private List<String> loadings = new List<String>(); // 読み込んでる画像リスト

    /// <summary>
    /// Prefix for every menu, image and resource path that has no "://" scheme.
    /// </summary>
    private String localPath; // ローカルパス

    private MenuData menuData; // 読み込むファイルデータ
    private AvatarDataSets avatarDataSets; // アバターのデータ
    /// <summary>
    /// One button per top-level menu item, created once in CreateMenu1 and indexed like
    /// menuData.items.
    /// </summary>
    private MenuItem1Event[] menuItem1s;
    private MenuItem2Event[] menuItem2s;
    /// <summary>
    /// Rebuilt by CreateMenu3 for each opened item. A slot stays null when the avatar lacks that
    /// part.
    /// </summary>
    private MenuItem2Event[] partItems;
    /// <summary>
    /// Rebuilt by CreateMenu4. The .index of each swatch holds the absolute colour index in
    /// menuData.items[n].colors, not the array position.
    /// </summary>
    private MenuItem2Event[] colorItems;

    private GameObject arrow; // 二段メニューの矢印フレーム

    /// <summary>
    /// This index and the three below use -1 for "nothing open". EnterMenu2(false) resets all four
    /// together.
    /// </summary>
    private int menu1Index = -1;
    private int menu2Index = -1;
    private int partIndex = -1;
    private int colorIndex = -1;

    /// <summary>
    /// Undo buffer of JSON snapshots of avatarDataSets. Slot 0 is the current state and higher
    /// slots are older.
    /// </summary>
    private String[] cancelDataSets; // キヤセルデータ

    // 現在のアイテム
    private MenuDataItem1 menuDataItem1;
    /// <summary>
    /// Slots 0 to 5 hold the slider definitions of the selected part, and slot 6 holds the colour
    /// slider of the selected swatch.
    /// </summary>
    private MenuDataSlider[] menuDataSliders = new MenuDataSlider[7];
    /// <summary>
    /// Each value is derived as (slot/2)*3+1, then lowered by one for a type ending in 'X' or
    /// raised by one for 'Z', giving 0 to 8, or -1 for an unused slot.
    /// </summary>
    private int[] sliderType = new int[6]; // スライダーのタイプ,x,z負の方向から0,1,2と番号が増える

    /// <summary>
    /// This field and the five below are equal until the first HideMenu call. That call captures
    /// the current positions and computes the off-screen targets.
    /// </summary>
    private float menuOrignX; // アバター部品メニューのもともとのポジション
    private float showOrignX; // 表示アバター部品メニューボタンのもともとのポジション
    private float boardOrignX; // 調整ボード
    private float menuTargetX; // アバター部品メニュー移動先
    private float showTargetX; // 表示アバター部品メニューボタン移動先
    private float boardTargetX; // 調整ボード移動先

    /// <summary>
    /// Nothing in this class changes it from 0, so every read and write goes to the first set.
    /// </summary>
    private int setsIndex = 0; // カレントアバターデータセット
    /// <summary>
    /// Index of the first of the two slider slots in the active area: 0, 2 or 4.
    /// </summary>
    private int sliderMenuStatus; // スライダーのエリア
    /// <summary>
    /// Flat index of each item's first part in AvatarMaker's part list. For items with 2 and 3
    /// parts the addresses are 0 and 2, so part 1 of item 1 is address 3.
    /// </summary>
    private int[] partAddress; // アバター部品メニューのパーツのアドレス
    /// <summary>
    /// Materials that the colour controls edit for the open item. The value is null when the item
    /// has no colours or the menu is closed.
    /// </summary>
    private Material[] targetMats;
    /// <summary>
    /// Set as soon as the menu starts hiding, and cleared only when the show animation completes.
    /// Pinch zoom works only while it is set, and item clicks are ignored.
    /// </summary>
    private bool hiding;
    /// <summary>
    /// mutexItems[i] == i means item i is free. Any other value is the index of the item whose
    /// selected entry forced item i back to entry 0.
    /// </summary>
    private int[] mutexItems; // 相互排他中のアイテムインデックス
    /// <summary>
    /// Counter for the next sample file. Start sets it to the first missing slot below maxSaves.
    /// </summary>
    private int randomPoint; // ランダムサンプルのポイント

    /// <summary>
    /// Slider slot being dragged, 0 to 5 for parts or 6 for colour. Update uses it to log the drag
    /// and save once all fingers are lifted.
    /// </summary>
    private int isSliding = -1; // 移動ハンドルの索引

    /// <summary>
    /// Time of a press made outside the UI, or 0 when none is pending.
    /// </summary>
    private float downTime; // メニュー１の押し下げ時間

    private Touch _oldTouch0; //Used to store the previous touch (we're storing all touches, so if we have 5 fingers on the screen, we'll have 5 previous touches). This touch is the first touch (finger index = 0)
    private Touch _oldTouch1; //The second touch (finger index = 1)

    void Start()
    {
        // An empty savePath still produces a file name, so saving always has a target.
        if (savePath == String.Empty)
        {
            savePath = Application.persistentDataPath + "/AvatarData.txt";
        }
        else
        {
            savePath = Application.persistentDataPath + "/" + savePath;
        }

        // Relative paths from the menu file, and menuPath itself, are resolved against this
        // prefix.
        localPath = ESSetResourcePathBehaviour.CommonResUIPath;

        // For example, a savePath ending in "/AvatarData.txt" gives samples named AvatarData0.txt,
        // AvatarData1.txt and so on in the same folder.
        if (randomPath == String.Empty)
        {
            randomPath = savePath.Replace(".txt", String.Empty);
        }

        // ランダムサンプルの作成ポイントを決める
        while (randomPoint < maxSaves)
        {
            // Stops at the first missing sample file, so new samples fill gaps from the start. If
            // slots 0 to 4 exist, randomPoint becomes 5. If all maxSaves files exist, it ends at
            // maxSaves and SaveSample wraps to slot 0.
            if (!File.Exists(randomPath + randomPoint + ".txt"))
            {
                break;
            }
            ++randomPoint;
        }

        // The AvatarMaker must sit on this object or a parent. Every avatar change goes through
        // it.
        avatarMaker = GetComponentInParent<AvatarMaker>(); // アバター生成スクリプトのコンポーネントを探す
        cameraPathController = FindObjectOfType<CameraPathController>(); // カメラ操作スクリプトのコンポーネントを探す
        // Origins and targets start equal. HideMenu uses that equality to detect its first call
        // and compute the real targets then.
        menuOrignX = menu.transform.position.x; // アバター部品メニューのもともとのポジション
        showOrignX = showButton.transform.position.x; // 表示アバター部品メニューボタンのもともとのポジション
        boardOrignX = adjustBoard.transform.position.x; // 調整ボードのもともとのポジション

        menuTargetX = menu.transform.position.x;
        showTargetX = showButton.transform.position.x;
        boardTargetX = adjustBoard.transform.position.x;

        // The menu file is read asynchronously, so every later step (InitAvatar, loading saved
        // data, RefreshMenu) runs inside this coroutine after the download.
        StartCoroutine("CreateMenu1"); // アバター部品メニューの作成コルーチンを始める
    }

    void Update()
    {

        // 移動ハンドルの操作終るの判定
        if (isSliding >= 0 && Input.touchCount == 0)
        {
            // A drag is complete once no finger is touching. Logging the adjustment, updating the
            // change flags and saving happen here, once per drag rather than on every slider
            // change. The save runs even when the menu has already closed.
            if (menu1Index >= 0)
            {
                // The adjust event is logged with the names of the item and the entry. The change
                // flags are then updated in OperationCount's slots (0 item, 1 colour index, 2
                // colour value, 3 onward parts).
                operationCount.AdjustsEvent(menu1Index, isSliding, menuData.items[menu1Index].name, menuData.items[menu1Index].items[menu2Index].name);
                if (partIndex >= 0)
                {
                    operationCount.ChangeEvent(menu1Index, 3 + partIndex, avatarDataSets.sets[setsIndex].items[menu1Index].parts[partIndex].isPartChange());
                }
                else if (colorIndex >= 0)
                {
                    // A colour value of 1 is the neutral default that ClearItem restores, so any
                    // other value counts as a change.
                    operationCount.ChangeEvent(menu1Index, 2, avatarDataSets.sets[setsIndex].items[menu1Index].colorvalue != 1);
                }
                SetChange(menu1Index);
            }
            SaveData();
            isSliding = -1;
        }

        // メニュー１の開くか閉めるかの判定
        if (menu1Index >= 0 && Input.GetMouseButtonDown(0))
        {
            // A mouse with no touch asks for the mouse pointer (-1).
            if (!EventSystem.current.IsPointerOverGameObject(Input.touchCount > 0 ? Input.GetTouch(0).fingerId : -1))
            {
                // Only presses outside UI elements start the timer, so taps on buttons never close
                // the menu. A touch passes its finger id to the hit test, and a mouse passes -1.
                downTime = Time.time; // 押し下げ始め設定
            }
        }

        // スライダーの操作終るの判定
        if (downTime > 0 && Input.GetMouseButtonUp(0))
        {
            // A short tap on the scene calls MenuItem1Event with the already-open index, which
            // takes the close branch.
            if (Time.time - downTime < clickTime && menu1Index >= 0)
            {
                MenuItem1Event(menu1Index); // メニューを開くか閉めるかのメソッドを呼ぶ
            }
            // Clearing the timer on every release keeps a later long press from matching an old
            // start time.
            downTime = 0;
        }

        // アバター部品メニューが隠れていない場合はカメラを操作しない
        if (!hiding)
        {
            // While the menu is visible, two-finger gestures belong to the UI, so camera zoom runs
            // only when hiding is set.
            return;
        }

        // カメラ操作
        if (Input.touchCount < 2)
        {
            // Pinch zoom needs two touches. One-finger input leaves the stored previous touches
            // unchanged.
            return;
        }

        Touch newTouch0 = Input.GetTouch(0);
        Touch newTouch1 = Input.GetTouch(1);

        //Do nothing else if the new touch is beginning, or has ended and so cannot be used to calculate magnitude
        if (newTouch1.phase == TouchPhase.Began)
        {
            // When the second finger has just landed, there is no previous distance yet. The
            // touches are only stored, so the first zoom step is not measured against stale
            // positions.
            _oldTouch0 = newTouch0;
            _oldTouch1 = newTouch1;
            return;
        }

        //Distance between the old touch positions
        float oldDistance = Vector2.Distance(_oldTouch0.position, _oldTouch1.position);

        //Distance between the new touch positions
        float newDistance = Vector2.Distance(newTouch0.position, newTouch1.position);

        // カメラズーム
        cameraPathController.Zoom(newDistance - oldDistance);

        // Storing this frame's touches makes the next frame's zoom a delta. For example, fingers
        // moving from 200 to 260 pixels apart send Zoom(60).
        _oldTouch0 = newTouch0;
        _oldTouch1 = newTouch1;
    }

    // アバター部品メニューの作成コルーチン
    private IEnumerator CreateMenu1()
    {
        if (menuItem1 != null)
        {
            if (!menuPath.Contains("://"))
            {
                menuPath = localPath + menuPath;
            }
            // 外部のアバター部品メニューファイルを読む
            WWW www = new WWW(menuPath);
            yield return (www);

            if (www.error != null)
            {
                // When the download fails, an empty MenuData(0) takes its place, so the rest of
                // the setup still runs with zero items.
                menuData = new MenuData(0);
            }
            else
            {
                try
                {
                    menuData = JsonUtility.FromJson<MenuData>(www.text);
                }
                catch (Exception)
                {
                    // Malformed JSON gets the same empty fallback as a failed download.
                    menuData = new MenuData(0);
                }
            }

            // CheckData on the parsed menu runs before any array length is read below.
            menuData.CheckData();

            int num = menuData.items.Length;
            menuItem1s = new MenuItem1Event[num];

            // アバターの部品ごとに項目の作成
            for (int i = 0; i < num; ++i)
            {
                GameObject obj = Instantiate(menuItem1, parent1);
                RectTransform rect = obj.GetComponent<RectTransform>();
                // Buttons are stacked downward from the prefab's own position. With a
                // 100-unit-high prefab, item 2 sits 200 units below item 0.
                rect.anchoredPosition = new Vector2(rect.anchoredPosition.x, rect.anchoredPosition.y - rect.sizeDelta.y * i); // 項目の位置の設定
                menuItem1s[i] = obj.GetComponent<MenuItem1Event>();
                menuItem1s[i].index = i;
                // Icons and highlight images load asynchronously. The buttons exist at once, and
                // their sprites appear as each download finishes.
                StartCoroutine(LoadImage(menuData.items[i].image, menuItem1s[i].image));
                StartCoroutine(LoadImage(menuData.items[i].highlight, menuItem1s[i].highlight.GetComponent<Image>()));
            }
            // メニューブロックの高さの設定
            RectTransform group = parent1.GetComponent<RectTransform>();
            // The container is sized to exactly num rows so the scroll area matches the buttons.
            // Zero items give zero height.
            group.sizeDelta = new Vector2(group.sizeDelta.x, menuItem1.GetComponent<RectTransform>().sizeDelta.y * num);
        }

        // アバター生成スクリプトの初期設定
        InitAvatar();

        // 作成したアバターのデータファイルを読む
        if (File.Exists(savePath))
        {
            // Saved data is read with a further coroutine. RefreshMenu runs at the end of that
            // coroutine, not here.
            StartCoroutine(LoadAvatarSet(savePath));
        }
        else
        {
            // With no save file, defaults are built in memory and applied. Nothing is written
            // until the first SaveData call.
            InitAvatarData();
            RefreshMenu();
        }
    }

    // アバター生成スクリプトの初期設定
    public void InitAvatar()
    {
        // Rebuilds the per-item tables from menuData. It must run after the menu file is parsed
        // and before any avatar data is applied, because partAddress and mutexItems are sized
        // here.
        partAddress = new int[menuData.items.Length];
        // A new OperationCount replaces whatever was assigned in the scene. It is sized to the
        // item count and named after this GameObject.
        operationCount = new OperationCount(gameObject.name, menuData.items.Length);
        mutexItems = new int[menuData.items.Length];
        for (int i = 0, addr = 0; i < menuData.items.Length; ++i)
        {
            partAddress[i] = addr;
            // Each item gets parts+3 change slots: 0 for the entry, 1 for the colour index, 2 for
            // the colour value, and 3 onward for each part.
            operationCount.SetItem(i, menuData.items[i].parts.Length + 3);
            for (int j = 0; j < menuData.items[i].parts.Length; ++j)
            {
                // addr keeps running across items, so each part gets a unique flat address. That
                // address matches partAddress[i] + j, which SetPart and ClearItem use later.
                avatarMaker.FindPart(addr++, menuData.items[i].parts[j].gameobject); // アバターの部品の文字を認識
            }
            avatarMaker.FindMat(menuData.items[i].index, menuData.items[i].mats); // アバターのマテリアルを認識
            // Every item starts free of exclusions.
            mutexItems[i] = i; // 相互排他中のアイテムリストの設定
        }
    }

    // 画像を非同期で外部から外部から読むコルーチン
    private IEnumerator LoadImage(String path, Image image)
    {
        // An empty path leaves the image untouched.
        if (path == string.Empty)
        {
            yield break;
        }
        // Waits one frame at a time while the same path is downloading, then downloads it again
        // rather than sharing the result.
        while (loadings.Contains(path))
        {
            yield return 1;
        }
        String filepath = path;
        if (!path.Contains("://"))
        {
            filepath = localPath + filepath;
        }
        // The key is the raw path, not the prefixed filepath, so the waiting check above compares
        // like with like.
        loadings.Add(path);
        // 外部画像ファイルを読む
        WWW www = new WWW(filepath);
        yield return (www);
        // The path is removed before the error check, so a failed download does not block later
        // requests for it.
        loadings.Remove(path);
        if (www.error != null)
        {
            yield break;
        }

        Texture2D tex = www.texture;
        // The sprite covers the whole texture with a centred pivot.
        image.sprite = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f));
    }

    // 二段メニュの作成
    public void CreateMenu2(int index2)
    {
        // Without an entry prefab the second-level list is not built.
        if (menuItem2 == null)
        {
            return;
        }

        int num = menuData.items[menu1Index].items.Length;
        menuItem2s = new MenuItem2Event[num];

        // changeindex is the first entry whose type differs from the one before it, or num when
        // all types match. For types [GameObject, Function, Function] it is 1.
        int changeindex = num;
        for (int i = 1; i < num; ++i)
        {
            if (menuData.items[menu1Index].items[i].type != menuData.items[menu1Index].items[i - 1].type)
            {
                changeindex = i;
                break;
            }
        }
        RectTransform cellRect = menuItem2.GetComponent<RectTransform>();
        // On a type change, the list container moves down one row and shrinks by one row to make
        // room for firstLine. The activeSelf check keeps the shift from happening twice when
        // another item is opened.
        if (changeindex < num)
        {
            // アバター部品メニュー2項目のためのスペースを作る
            RectTransform parent = parent2.parent.GetComponent<RectTransform>();
            if (!firstLine.activeSelf)
            {
                parent.anchoredPosition = new Vector2(parent.anchoredPosition.x, parent.anchoredPosition.y - cellRect.sizeDelta.y);
                parent.sizeDelta = new Vector2(parent.sizeDelta.x, parent.sizeDelta.y - cellRect.sizeDelta.y);
            }
            firstLine.SetActive(true);
        }
        else
        {
            // With a single type, the shift is undone, but only if firstLine was showing, so the
            // container returns to its original place.
            RectTransform parent = parent2.parent.GetComponent<RectTransform>();
            if (firstLine.activeSelf)
            {
                parent.anchoredPosition = new Vector2(parent.anchoredPosition.x, parent.anchoredPosition.y + cellRect.sizeDelta.y);
                parent.sizeDelta = new Vector2(parent.sizeDelta.x, parent.sizeDelta.y + cellRect.sizeDelta.y);
            }
            firstLine.SetActive(false);
        }

        for (int i = 0; i < num; ++i)
        {
            GameObject obj = Instantiate(menuItem2, parent2);
            RectTransform rect = obj.GetComponent<RectTransform>();
            menuItem2s[i] = obj.GetComponent<MenuItem2Event>();
            menuItem2s[i].index = i;
            // index2 is the entry currently stored for the item. Only that entry shows its check
            // mark.
            if(i == index2)
            {
                menuItem2s[i].check.SetActive(true);
            }
            if (i < changeindex)
            {
                // Entries before the type change stack downward from the top of the list.
                rect.anchoredPosition = new Vector2(rect.anchoredPosition.x, rect.anchoredPosition.y - rect.sizeDelta.y * i);
            }
            else if (i == changeindex)
            {
                // The first entry of the new type is moved under menu2 and placed in the row freed
                // above the list. Its y is offset by the container's own y plus one row so it
                // lines up with firstLine.
                obj.transform.SetParent(menu2.transform, false);
                rect.anchoredPosition = new Vector2(rect.anchoredPosition.x, rect.anchoredPosition.y + parent2.parent.GetComponent<RectTransform>().anchoredPosition.y + rect.sizeDelta.y);
            }
            else if (i > changeindex)
            {
                // Later entries move up one row to close the gap left by the moved entry. With
                // changeindex 1, entry 2 sits at row 1.
                rect.anchoredPosition = new Vector2(rect.anchoredPosition.x, rect.anchoredPosition.y - rect.sizeDelta.y * (i - 1));
            }
            StartCoroutine(LoadImage(menuData.items[menu1Index].items[i].image, menuItem2s[i].image));
        }
        // メニューブロックの高さの設定
        RectTransform group = parent2.GetComponent<RectTransform>();
        // The height excludes the entry moved out of the container.
        group.sizeDelta = new Vector2(group.sizeDelta.x, cellRect.sizeDelta.y * (num - (changeindex < num ? 1 : 0)));

        // Scrolls so the selected entry is in view when more than 7 entries exist. With num 10 and
        // index2 5 (greater than 3), the list shifts by 3 rows to its end. With index2 2, it
        // shifts by 1 row so entry 1 is at the top.
        int viewitems = 7;
        if (num <= viewitems || index2 < 1)
        {
            group.anchoredPosition = new Vector2(0, 0);
        }
        else if (index2 > num - viewitems)
        {
            group.anchoredPosition = new Vector2(0, cellRect.sizeDelta.y * (num - viewitems));
        }
        else
        {
            group.anchoredPosition = new Vector2(0, cellRect.sizeDelta.y * (index2 - 1));
        }
    }

    // アバターデータセットファイルの読みのコルーチン
    private IEnumerator LoadAvatarSet(String path)
    {
        WWW www = new WWW("file://" + path);
        yield return (www);
        if (www.error != null)
        {
            // When the read fails, in-memory defaults are created.
            InitAvatarData();
        }

        try
        {
            avatarDataSets = JsonUtility.FromJson<AvatarDataSets>(www.text);
            // CheckData repairs indexes and colours against the current menu and writes the
            // repaired record back to disk.
            CheckData();

            // Loading resets the undo buffer. There are cancels+1 slots (a negative value is
            // treated as 0), the loaded state goes in slot 0, and cancels becomes 1 with undo
            // disabled.
            String temp = JsonUtility.ToJson(avatarDataSets);
            if (cancels < 0) {
                cancels = 0;
            }
            cancelDataSets = new String[cancels + 1];
            cancelDataSets[0] = temp;
            cancelButton.interactable = false;
            cancels = 1;
        }
        catch (Exception)
        {
            // Any exception while parsing or checking falls back to fresh defaults.
            InitAvatarData();
        }

        // RefreshMenu runs after both success and fallback, so the avatar always reflects whatever
        // avatarDataSets now holds.
        RefreshMenu(); // メニューの再設定のコルーチンを始める
    }

    public void InitAvatarData()
    {
        // Defaults for every item of the current set. Per-item values come from the AvatarDataItem
        // constructor, sized to the item's part count.
        avatarDataSets = new AvatarDataSets(sets, menuData.items.Length);
        // データファイルがない場合、初期化して作成
        for (int i = 0; i < menuData.items.Length; i++)
        {
            avatarDataSets.sets[setsIndex].items[i] = new AvatarDataItem(menuData.items[i].parts.Length);
        }

        // For each item, the mutex list of its selected entry forces every other listed item back
        // to entry 0, which SwitchMethod treats as removing the object. For example, if item 0's
        // entry lists [2] and item 2 holds entry 3, item 2 becomes 0.
        for (int i = 0; i < avatarDataSets.sets[setsIndex].items.Length; i++)
        {
            for (int j = avatarDataSets.sets[setsIndex].items[i].index, k = 0; k < menuData.items[i].items[j].mutex.Length; k++)
            {
                int index = menuData.items[i].items[j].mutex[k];
                // コンフリクト解決
                if (i != index && avatarDataSets.sets[setsIndex].items[index].index > 0)
                {
                    avatarDataSets.sets[setsIndex].items[index].index = 0;
                }
            }
        }

        // Fresh data resets the undo buffer exactly as a successful load does.
        String temp = JsonUtility.ToJson(avatarDataSets);
        if (cancels < 0) {
            cancels = 0;
        }
        cancelDataSets = new String[cancels + 1];
        cancelDataSets[0] = temp;
        cancelButton.interactable = false;
        cancels = 1;
    }

    // アバター部品メニューの再設定のコルーチン
    public void RefreshMenu()
    {
        // Starts a refresh in OperationCount with the number reported by menuData.getloads(). Each
        // LoadEvent call afterwards reports one completion.
        operationCount.RefreshEvent(menuData.getloads());
        for (int i = 0; i < menuData.items.Length; i++)
        {
            // Only items that offer a real choice and whose slot exists on the avatar are applied.
            // All other items are disabled but still report a LoadEvent.
            if (menuData.items[i].items.Length > 1 && avatarMaker.IsObject(menuData.items[i].index))
            {
                int index2 = avatarDataSets.sets[setsIndex].items[i].index; // アバター部品が装備されているアイテムの索引
                // The check flag is set once the item has been opened, so the marker shows only on
                // items the user has not opened yet.
                menuItem1s[i].check.SetActive(!avatarDataSets.sets[setsIndex].items[i].check);
                operationCount.ChangeEvent(i, 0, index2 != 0);
                if (index2 != 0)
                {
                    // Entry 0 needs no object, so only LoadEvent is reported for it. Any other
                    // entry is applied through SwitchMethod.
                    SwitchMethod(i, index2);  // アバターを更新のメソッドを呼ぶ
                }
                else
                {
                    LoadEvent(i); // バックグラウンドに通知
                }
                // アイテムのパーツを調整する
                for (int j = 0; j < menuData.items[i].parts.Length; j++)
                {
                    for (int k = 0; k < avatarDataSets.sets[setsIndex].items[i].parts[j].values.Length; k++)
                    {
                        float value = avatarDataSets.sets[setsIndex].items[i].parts[j].values[k];
                        // Zero is the default offset, so only non-zero stored values are sent to
                        // the avatar here.
                        if (value != 0)
                        {
                            SetPart(i, j, menuData.items[i].parts[j].sliders[k].type, value); // アバターのパーツを調整するのメソッドを呼ぶ
                        }
                    }
                    operationCount.ChangeEvent(i, 3 + j, avatarDataSets.sets[setsIndex].items[i].parts[j].isPartChange());
                }
                // アイテムの色を調整する
                int index = avatarDataSets.sets[setsIndex].items[i].colorindex;
                // The colour is applied now unless the entry is a GameObject whose model
                // isModelChange reports as changing. ReBindMaterial reapplies the stored colour
                // when materials are bound again.
                if (menuData.items[i].items[index2].type != "GameObject" || !avatarMaker.isModelChange(menuData.items[i].index, menuData.items[i].items[index2].path))
                {
                    SetColor(i, index2, index, avatarMaker.GetMaterial(menuData.items[i].index, menuData.items[i].targets, menuData.items[i].supply)); // アバターの色を調整のメソッドを呼ぶ
                }
                // The colour counts as changed when it differs from the first colour of the
                // entry's range, and the value when it is not 1. The clear button reads these
                // flags.
                operationCount.ChangeEvent(i, 1, index != menuData.items[i].items[index2].colorfrom);
                operationCount.ChangeEvent(i, 2, avatarDataSets.sets[setsIndex].items[i].colorvalue != 1);
                menuItem1s[i].GetComponent<Toggle>().interactable = true;
            }
            else
            {
                // Items that cannot be edited still report a load so the pending count still
                // reaches completion.
                menuItem1s[i].GetComponent<Toggle>().interactable = false;
                LoadEvent(i); // バックグラウンドに通知
            }
        }
    }

    /// <summary>
    /// Reapplies the whole avatar after RandomButton or CancelButton. Models are switched first,
    /// then the coroutine waits until OperationCount stops refreshing, and only then applies part
    /// offsets and colours, so they land on the newly loaded objects.
    /// </summary>
    private IEnumerator RefreshOneByOne()
    {
        operationCount.RefreshEvent(menuData.getloads());
        // Collects items that are both listed in some selected entry's mutex list and already
        // excluded (mutexItems[x] != x). Those items get only a LoadEvent below instead of being
        // rebuilt.
        List<int> mutexs = new List<int>();

        for (int i = 0; i < menuData.items.Length; i++)
        {
            if (menuData.items[i].items.Length > 1 && avatarMaker.IsObject(menuData.items[i].index))
            {
                for (int j = avatarDataSets.sets[setsIndex].items[i].index, k = 0; k < menuData.items[i].items[j].mutex.Length; k++)
                {
                    int index2 = menuData.items[i].items[j].mutex[k];
                    if (!mutexs.Contains(index2) && mutexItems[index2] != index2)
                    {
                        mutexs.Add(index2);
                    }
                }

            }
        }

        // Every exclusion is cleared. SwitchMethod, running while IsRefreshing is true, records
        // the exclusions again from the new selection.
        for(int i = 0; i < menuData.items.Length; ++i)
        {
            mutexItems[i] = i;
        }

        for (int i = 0; i < menuData.items.Length; i++)
        {
            if (menuData.items[i].items.Length > 1 && avatarMaker.IsObject(menuData.items[i].index))
            {
                int index2 = avatarDataSets.sets[setsIndex].items[i].index; // アバター部品が装備されているアイテムの索引
                menuItem1s[i].check.SetActive(!avatarDataSets.sets[setsIndex].items[i].check);
                // An item that stays excluded skips SwitchMethod, so its absent object is not
                // reloaded.
                if (mutexs.Contains(i))
                {
                    LoadEvent(i);
                }
                else
                {
                    SwitchMethod(i, index2);  // アバターを更新のメソッドを呼ぶ
                }
                operationCount.ChangeEvent(i, 0, index2 != 0);
                menuItem1s[i].GetComponent<Toggle>().interactable = true;
            }
            else
            {
                menuItem1s[i].GetComponent<Toggle>().interactable = false;
                LoadEvent(i); // バックグラウンドに通知
            }
        }

        // Waits frame by frame until every pending load has been reported.
        while (operationCount.IsRefreshing())
        {
            yield return new WaitForEndOfFrame();
        }

        for (int i = 0; i < menuData.items.Length; i++)
        {
            int index = avatarDataSets.sets[setsIndex].items[i].index; // アバター部品が装備されているアイテムの索引
            if (menuData.items[i].items.Length > 1 && avatarMaker.IsObject(menuData.items[i].index))
            {
                // アイテムのパーツを調整する
                for (int j = 0; j < menuData.items[i].parts.Length; j++)
                {
                    // Unlike RefreshMenu, zero values are applied too, so offsets left over from
                    // the previous avatar are reset. The loop is bounded by both the stored values
                    // and the slider definitions.
                    for (int k = 0; k < avatarDataSets.sets[setsIndex].items[i].parts[j].values.Length && k < menuData.items[i].parts[j].sliders.Length; k++)
                    {
                        float value = avatarDataSets.sets[setsIndex].items[i].parts[j].values[k];
                        SetPart(i, j, menuData.items[i].parts[j].sliders[k].type, value); // アバターのパーツを調整するのメソッドを呼ぶ
                    }
                    operationCount.ChangeEvent(i, 3 + j, avatarDataSets.sets[setsIndex].items[i].parts[j].isPartChange());
                }
                // アイテムの色を調整する
                int index2 = avatarDataSets.sets[setsIndex].items[i].colorindex;
                if ((menuData.items[i].items[index].type != "GameObject") || !avatarMaker.isModelChange(menuData.items[i].index, menuData.items[i].items[index].path))
                {
                    // The same GameObject and isModelChange check as RefreshMenu decides whether
                    // the colour is set now.
                    SetColor(i, index, index2, avatarMaker.GetMaterial(menuData.items[i].index, menuData.items[i].targets, menuData.items[i].supply)); // アバターの色を調整のメソッドを呼ぶ
                }
                operationCount.ChangeEvent(i, 1, index2 != menuData.items[i].items[index].colorfrom);
                operationCount.ChangeEvent(i, 2, avatarDataSets.sets[setsIndex].items[i].colorvalue != 1);
            }
        }
    }

    public void MenuItem1Event(int index)
    {
        // Item clicks are ignored while the menu is hidden or animating back.
        if (hiding)
        {
            return;
        }
        // Opening a different item first closes the current one. EnterMenu2(false) destroys its
        // buttons and resets all four indexes before the new ones are set.
        if (menu1Index != index)
        {
            if (menu1Index >= 0)
            {
                EnterMenu2(false); // 二段メニューを閉める
            }

            menu1Index = index;
            menu2Index = -1;
            colorIndex = -1;
            partIndex = -1;
            menuDataItem1 = menuData.items[menu1Index]; // アイテムメニューのデータ
            int index2 = avatarDataSets.sets[setsIndex].items[index].index; // 現在のアイテム

            // Opening an item for the first time clears its new-item marker and saves that fact.
            if (!avatarDataSets.sets[setsIndex].items[index].check)
            {
                avatarDataSets.sets[setsIndex].items[index].check = true;
                SaveData();
                menuItem1s[index].check.SetActive(false);
            }

            // The order matters here. EnterMenu2 needs menuDataItem1 for the camera preset, and
            // CreateMenu2 and CreateMenu3 read menu1Index.
            EnterMenu2(true); // 二段メニューを表示する
            CreateMenu2(index2); // 項目メニューを作成する
            CreateMenu3(); // パーツ選択メニューを作成する
            // targetMats must be set before MenuItem2Event, because EnterMenu3 reads its length.
            if (menuData.items[menu1Index].colors.Length > 0)
            {
                targetMats = avatarMaker.GetMaterial(menuData.items[menu1Index].index, menuData.items[menu1Index].targets, menuData.items[menu1Index].supply);
            }
            else
            {
                targetMats = null;
            }
            // menu2Index is -1 here, so this call takes the first-open branch: it only records the
            // entry and opens the adjust board. Nothing is switched or saved.
            MenuItem2Event(index2);
            operationCount.Items1Event(menu1Index);
        }
        else
        {
            // Clicking the open item again closes it.
            EnterMenu2(false); // 二段メニューを閉める
        }
    }

    public void MenuItem2Event(int index)
    {
        if (menu2Index != index)
        {
            // menu2Index >= 0 means the user picked a different entry in an open list, as opposed
            // to the first call from MenuItem1Event.
            if (menu2Index >= 0)
            {
                menuItem2s[menu2Index].check.SetActive(false);
                menu2Index = index;
                // The avatar is switched before SetItem2 stores the new index. SetItem2 then sends
                // "Deconstruction" to the old entry's function.
                SwitchMethod(menu1Index, menu2Index); // アバターを更新のメソッドを呼ぶ
                SetItem2(menu1Index, menu2Index);
                // アイテムのパーツの位置を初期化する
                for (int i = 0; i < menuDataItem1.parts.Length; i++)
                {
                    // When the new entry has no preset for a part, that part is reset to zero
                    // offsets in both the data and the avatar.
                    if (i >= menuDataItem1.items[menu2Index].changes.Length) // データベースのサイズ異常
                    {
                        avatarDataSets.sets[setsIndex].items[menu1Index].parts[i].clear();
                        for (int j = 0; j < menuDataItem1.parts[i].gameobject.Length; j++)
                        {
                            avatarMaker.SetPart(partAddress[menu1Index] + i, j, "_Position", 0);
                            avatarMaker.SetPart(partAddress[menu1Index] + i, j, "_Rotation", 0);
                            avatarMaker.SetPart(partAddress[menu1Index] + i, j, "_Scale", 0);
                        }
                        continue;
                    }
                    // Applies the new entry's preset offsets, at most 6 per part. Only non-zero
                    // presets are applied and stored, so a zero preset leaves the previous value
                    // in place.
                    for (int j = 0; j < menuDataItem1.items[menu2Index].changes[i].values.Length && j < 6; j++)
                    {
                        float value = menuDataItem1.items[menu2Index].changes[i].values[j];
                        if (value != 0)
                        {
                            SetPart(menu1Index, i, menuDataItem1.parts[i].sliders[j].type, value);
                            avatarDataSets.sets[setsIndex].items[menu1Index].parts[i].values[j] = value;
                        }
                    }
                }
                // アイテムのカラーを調整する
                if (menuDataItem1.colors.Length > 0)
                {
                    // When inColorRange returns an index other than the stored one, the stored
                    // colour is replaced, the colour slider is reset to 1, and the colour is
                    // applied unless the GameObject model is changing.
                    int index2 = menuDataItem1.items[menu2Index].inColorRange(avatarDataSets.sets[setsIndex].items[menu1Index].colorindex);
                    if (index2 != avatarDataSets.sets[setsIndex].items[menu1Index].colorindex)
                    {
                        avatarDataSets.sets[setsIndex].items[menu1Index].colorindex = index2;
                        slider[2].value = 1;
                        if (menuDataItem1.items[menu2Index].type != "GameObject" || !avatarMaker.isModelChange(menuDataItem1.index, menuDataItem1.items[menu2Index].path))
                        {
                            SetColor(menu1Index, menu2Index, index2, targetMats);
                        }
                    }
                }
                // Logging, clear-button state and saving happen after all data changes, so the
                // snapshot includes the preset and colour updates.
                operationCount.Items2Event(menu1Index, menu2Index, menuDataItem1.name, menuDataItem1.items[menu2Index].name);
                SetChange(menu1Index);
                SaveData(); // 現在のアバターデータを保存する
                menuItem2s[menu2Index].check.SetActive(true);
            }
            else
            {
                menu2Index = index;
            }
            // An entry with no parts and no colours has nothing to adjust, so the board is hidden.
            // A Function entry receives "Click" instead.
            if (menuDataItem1.parts.Length + menuDataItem1.items[menu2Index].colorlength <= 0)
            {
                adjustBoard.SetActive(false);
                if (menuDataItem1.items[menu2Index].type == "Function")
                {
                    Function(menuDataItem1.items[menu2Index].path, "Click");
                }
            }
            else
            {
                adjustBoard.SetActive(true);
                // The swatches must exist before EnterMenu3 picks the tab, because the colour tab
                // selects a swatch through MenuItem4Event.
                CreateMenu4(); // カラー選択メニューを作成する
                EnterMenu3(); // 調整ボードを表示する
            }
        }
        else
        {
            // Clicking the selected entry again toggles the adjust board, if it has anything to
            // show. A Function entry also receives "Click" again.
            if (menuDataItem1.parts.Length + menuDataItem1.items[menu2Index].colorlength > 0)
            {
                adjustBoard.SetActive(!adjustBoard.activeInHierarchy); // 調整ボードを閉める
            }
            if (menuDataItem1.items[menu2Index].type == "Function")
            {
                Function(menuDataItem1.items[menu2Index].path, "Click");
            }
        }
    }

    public void MenuItem3Event(int index)
    {
        partMenu.SetActive(false);
        sliderMenu.SetActive(true);
        partIndex = index;
        // Each of the 6 slots gets a sliderType from the slider's type name. For example, slot 2
        // ending in 'X' gives 2/2*3+1-1 = 3. A missing slot or an empty type gives -1.
        int len = menuData.items[menu1Index].parts[partIndex].sliders.Length;
        for (int i = 0; i < 6; ++i)
        {
            menuDataSliders[i] = null;
            // スライダーの属性を獲得
            if (i < len)
            {
                menuDataSliders[i] = menuData.items[menu1Index].parts[partIndex].sliders[i];
                if (menuDataSliders[i].type.Length > 0)
                {
                    sliderType[i] = (i / 2 * 3 + 1);
                    switch (menuDataSliders[i].type[menuDataSliders[i].type.Length - 1])
                    {
                        case 'X': --sliderType[i]; break;
                        case 'Z': ++sliderType[i]; break;
                    }
                }
                else
                {
                    sliderType[i] = -1;
                }
            }
            else
            {
                sliderType[i] = -1;
            }
        }

        // 切り替えボタンパターンを設定する
        bool found = false;
        // An area with no usable slot is disabled. The first usable area is opened, so the slider
        // menu never starts on an empty area.
        for (int i = 0; i < 3; ++i)
        {
            if (sliderType[i * 2] < 0 && sliderType[i * 2 + 1] < 0)
            {
                sliderButtonToggle[i].interactable = false;
            }
            else
            {
                sliderButtonToggle[i].interactable = true;
                if (!found)
                {
                    ChangeStatusButton(i);
                    found = true;
                }
            }
        }
        // When the part has no usable slider at all, the colour tab opens and the adjust tab is
        // disabled.
        if (!found)
        {
            ChangeButton(true);
            adjustButton.interactable = false;
        }
        operationCount.PartsEvent(menu1Index, index);
    }

    public void MenuItem4Event(int index)
    {
        // Reselecting the active colour does nothing, so the colour slider value is not reset.
        if (colorIndex == index)
        {
            return;
        }
        // Swatches are matched by their absolute colour index, not by position in colorItems.
        for (int i = 0; i < colorItems.Length; ++i)
        {
            if (colorItems[i].index != index)
            {
                colorItems[i].check.SetActive(false);
            }
            else
            {
                colorItems[i].check.SetActive(true);
            }
        }
        // colorIndex >= 0 means the user picked a new swatch, so the colour is applied now. At -1,
        // which CreateMenu4 and the parts tab leave behind, the call only syncs the UI to the
        // stored colour.
        if (colorIndex >= 0)
        {
            SetColor(menu1Index, menu2Index, index, targetMats); // アバターの色を調整のメソッドを呼ぶ

        }

        MenuDataColor md = menuDataItem1.colors[index];
        // Slot 6 holds the colour slider definition, which UpDownButton and SlidingColor read.
        menuDataSliders[6] = md.A;
        // スライダーの属性を設定
        switch (md.A.type)
        {
            // Alpha slider: its range comes from the colour definition, and its value from the
            // stored colour value.
            case "_AlphaScale":
                sliderButton[3].SetActive(true);
                sliderButton[4].SetActive(false);
                updownButton[4].interactable = true;
                updownButton[5].interactable = true;
                sliderWord[4].sprite = sliderPicture[18];
                sliderWord[4].color = new Color(1, 1, 1, 1);
                slider[2].interactable = true;
                slider[2].minValue = md.A.min;
                slider[2].maxValue = md.A.max;
                slider[2].value = avatarDataSets.sets[setsIndex].items[menu1Index].colorvalue;
                break;
            // Value slider: after a user pick the swatch's own V is loaded, while opening the tab
            // shows the stored value.
            case "_Value":
                sliderButton[3].SetActive(false);
                sliderButton[4].SetActive(true);
                updownButton[4].interactable = true;
                updownButton[5].interactable = true;
                sliderWord[4].sprite = sliderPicture[19];
                sliderWord[4].color = new Color(1, 1, 1, 1);
                slider[2].interactable = true;
                slider[2].minValue = md.A.min;
                slider[2].maxValue = md.A.max;
                if (colorIndex >= 0)
                {
                    slider[2].value = md.V;
                }
                else
                {
                    slider[2].value = avatarDataSets.sets[setsIndex].items[menu1Index].colorvalue;
                }
                break;
            // A colour without an adjustable channel disables the slider and parks it at the
            // neutral 1 in a 0 to 2 range.
            default:
                sliderButton[3].SetActive(false);
                sliderButton[4].SetActive(false);
                updownButton[4].interactable = false;
                updownButton[5].interactable = false;
                sliderWord[4].sprite = sliderPicture[18];
                sliderWord[4].color = new Color(1, 1, 1, 0.5f);
                slider[2].interactable = false;
                slider[2].minValue = 0;
                slider[2].maxValue = 2;
                slider[2].value = 1;
                break;
        }

        avatarDataSets.sets[setsIndex].items[menu1Index].colorindex = index;
        // The stored value follows the slider's (possibly clamped) value, so the data matches what
        // the slider shows.
        avatarDataSets.sets[setsIndex].items[menu1Index].colorvalue = slider[2].value;

        // 新しいカラーならばデータファイルにセーブする
        if (colorIndex >= 0)
        {
            operationCount.ColorsEvent(menu1Index, index, menuDataItem1.items[menu2Index].colorfrom, menuDataItem1.name, menuDataItem1.items[menu2Index].name);
            SetChange(menu1Index);
            SaveData();
        }

        colorIndex = index;
    }

    // リセットボタンの動作
    public void ClearButton()
    {
        // 二段メニューの最初の項目を選択する
        if (menu1Index >= 0 && menu2Index >= 0)
        {
            menuItem2s[menu2Index].check.SetActive(false);
            menu2Index = 0;
            menuItem2s[0].check.SetActive(true);
        }

        // アイテムを削除する
        for (int i = 0; i < avatarDataSets.sets[setsIndex].items.Length; i++)
        {
            SetItem2(i, 0);
            SwitchMethod(i, 0); // アバターを更新のメソッドを呼ぶ
        }
        // パーツとカラーを初期化する
        for (int i = 0; i < avatarDataSets.sets[setsIndex].items.Length; i++)
        {
            ClearItem(i);
        }

        // The two part sliders are reset to 0.
        for (int i = 0; i < 2; i++)
        {
            slider[i].value = 0;
        }

        // カラーメニュー表示の場合、カラーボタンの状態を更新する
        if (colorIndex >= 0)
        {
            if (menuData.items[menu1Index].items[0].colorlength != 0)
            {
                CreateMenu4();
                colorIndex = -1;
                slider[2].value = 1;
                MenuItem4Event(avatarDataSets.sets[setsIndex].items[menu1Index].colorindex);
            }
            else
            {
                adjustBoard.SetActive(false);
            }
        }

        operationCount.ClearEvent();
        clearButton.interactable = false;

        // The reset is saved as one undo step.
        SaveData();
    }

    // アバター部品を初期化する
    public void ClearItem(int index)
    {
        // Every part's stored offsets are cleared, and position, rotation and scale are zeroed on
        // each object of the part.
        for (int i = 0; i < avatarDataSets.sets[setsIndex].items[index].parts.Length; i++)
        {
            avatarDataSets.sets[setsIndex].items[index].parts[i].clear();
            // パーツの位置を初期化する
            for (int j = 0; j < menuData.items[index].parts[i].gameobject.Length; j++)
            {
                avatarMaker.SetPart(partAddress[index] + i, j, "_Position", 0);
                avatarMaker.SetPart(partAddress[index] + i, j, "_Rotation", 0);
                avatarMaker.SetPart(partAddress[index] + i, j, "_Scale", 0);
            }
        }

        // The colour returns to the first colour of entry 0's range with the neutral value 1.
        avatarDataSets.sets[setsIndex].items[index].colorindex = menuData.items[index].items[0].colorfrom;
        avatarDataSets.sets[setsIndex].items[index].colorvalue = 1;

        // カラーを初期化する
        if (operationCount.GetColorChange(index))
        {
            SetColor(index, 0, menuData.items[index].items[0].colorfrom, avatarMaker.GetMaterial(menuData.items[index].index, menuData.items[index].targets, menuData.items[index].supply)); // アバターの色を調整のメソッドを呼ぶ
        }

        operationCount.ClearItemEvent(index);

    }


    // パーツ調整メニューブロックとカラー選択メニューブロックの表示を切り替える
    public void ChangeButton(bool color)
    {
        if (color)
        {
            // partIndex is cleared so Sliding ignores part slider events while the colour tab is
            // shown.
            partIndex = -1;
            colorMenu.SetActive(true);
            adjustMenu.SetActive(false);
            // Selects the stored colour. If colorIndex already equals it, MenuItem4Event returns
            // early.
            MenuItem4Event(avatarDataSets.sets[setsIndex].items[menu1Index].colorindex);
        }
        else
        {
            // colorIndex is cleared so the next colour tab visit takes the UI-only path in
            // MenuItem4Event.
            colorIndex = -1;
            adjustMenu.SetActive(true);
            colorMenu.SetActive(false);
            ReturnButton();
            // With a single part, its sliders open directly and the return button is shown. With
            // several parts, the list is shown and the return button is hidden.
            if (menuData.items[menu1Index].parts.Length == 1)
            {
                MenuItem3Event(0);
                returnButton.SetActive(true);
            }
            else
            {
                returnButton.SetActive(false);
            }
        }
    }

    // スライダーメニューのエリアの切り替え
    public void ChangeStatusButton(int index)
    {
        // Area 1, for example, maps to slots 2 and 3.
        sliderMenuStatus = index * 2;
        // 三つの切り替えボタンを表示するよう
        for (int i = 0; i < 3; i++)
        {
            if (sliderMenuStatus != i * 2)
            {
                sliderButton[i].SetActive(false);
            }
            else
            {
                sliderButton[i].SetActive(true);
            }
        }

        // そして、スライダーの属性を設定
        for (int i = 0; i < 2; i++)
        {
            // An unused slot disables its slider, centres it in a -1 to 1 range at 0, and hides
            // its step buttons and labels.
            if (sliderType[sliderMenuStatus + i] < 0)
            {
                slider[i].minValue = -1;
                slider[i].maxValue = 1;
                slider[i].value = 0;
                slider[i].interactable = false;
                for (int j = 0; j < 2; j++)
                {
                    updownButton[i * 2 + j].interactable = false;
                    sliderWord[i * 2 + j].gameObject.SetActive(false);
                }
            }
            else
            {
                // The slider takes its range from the definition and its value from the stored
                // offset, so reopening a part shows the saved adjustment.
                float value = avatarDataSets.sets[setsIndex].items[menu1Index].parts[partIndex].values[sliderMenuStatus + i];
                slider[i].minValue = menuDataSliders[sliderMenuStatus + i].min;
                slider[i].maxValue = menuDataSliders[sliderMenuStatus + i].max;
                slider[i].value = value;
                slider[i].interactable = true;
                for (int j = 0; j < 2; j++)
                {
                    updownButton[i * 2 + j].interactable = true;
                    sliderWord[i * 2 + j].gameObject.SetActive(true);
                    // In area 0, a part whose first object path contains "/" uses swapped labels:
                    // type 0 shows pictures 2 and 3, type 1 shows 1 and 0. Otherwise the label is
                    // type*2+j, so type 4 shows pictures 8 and 9.
                    if (sliderMenuStatus == 0 && menuDataItem1.parts[partIndex].gameobject[0].Contains("/"))
                    {
                        if (sliderType[sliderMenuStatus + i] == 0)
                        {
                            sliderWord[i * 2 + j].sprite = sliderPicture[2 + j];
                        }
                        else if (sliderType[sliderMenuStatus + i] == 1)
                        {
                            sliderWord[i * 2 + j].sprite = sliderPicture[1 - j];
                        }
                    }
                    else
                    {
                        sliderWord[i * 2 + j].sprite = sliderPicture[sliderType[sliderMenuStatus + i] * 2 + j];
                    }
                }

            }
        }
    }

    public void UpDownButton(int index)
    {
        // Buttons 0 to 3 step part slider 0 or 1, and buttons 4 and 5 step slider 2. The colour
        // slider reads its definition from slot 6.
        int whichSlider = index / 2;
        int index2;
        if (index > 3)
        {
            index2 = 6;
        }
        else
        {
            index2 = sliderMenuStatus + index / 2;
        }
        // One step is 1/50 of the slider's range. For a range of -1 to 1 the step is 0.04,
        // negative for even button indexes.
        float value = slider[whichSlider].value + (menuDataSliders[index2].max - menuDataSliders[index2].min) / 50f * (index % 2 == 0 ? -1 : 1);

        // The result is clamped to the definition's range before it is written to the slider.
        if (value > menuDataSliders[index2].max)
        {
            slider[whichSlider].value = menuDataSliders[index2].max;
        }
        else if (value < menuDataSliders[index2].min)
        {
            slider[whichSlider].value = menuDataSliders[index2].min;
        }
        else
        {
            slider[whichSlider].value = value;
        }
    }

    // パーツを調整する移動ハンドルの操作
    public void Sliding(int index)
    {
        // 不正操作の場合戻る
        if (partIndex < 0)
        {
            // Slider events are ignored while no part is open, for example while the colour tab is
            // shown.
            return;
        }
        int index2 = sliderMenuStatus + index;
        if (sliderType[index2] < 0)
        {
            return;
        }

        // The offset is applied to the avatar immediately, starting from the part's first object.
        SetPart(menu1Index, partIndex, menuDataSliders[index2].type, slider[index].value, 0); // アバターのパーツを調整するのメソッドを呼ぶ
        avatarDataSets.sets[setsIndex].items[menu1Index].parts[partIndex].values[index2] = slider[index].value; // パーツ変更情報を保存する
        // Only the slot is marked here. The drag is logged and saved by Update once all touches
        // end.
        isSliding = index2;
    }

    // アバター選択の色を調整する移動ハンドルの操作
    public void SlidingColor()
    {
        if (colorIndex < 0)
        {
            return;
        }
        // The value is written straight to each target material, under the property name given by
        // the colour slider's type.
        for (int i = 0; i < targetMats.Length; ++i)
        {
            targetMats[i].SetFloat(menuDataSliders[6].type, slider[2].value);
        }
        avatarDataSets.sets[setsIndex].items[menu1Index].colorvalue = slider[2].value;
        isSliding = 6;
    }

    // 調整ボードを閉めるボタンの動作
    public void CloseButton()
    {
        adjustBoard.SetActive(false);
    }

    // パーツ調整メニューに戻るボタンの動作
    public void ReturnButton()
    {
        partMenu.SetActive(true);
        sliderMenu.SetActive(false);
        // Going back to the list clears partIndex so stray slider events are ignored.
        partIndex = -1;
    }

    // ランダムボタンの動作
    public void RandomButton()
    {
        // Random is refused while a previous refresh is still loading.
        if (operationCount.IsRefreshing())
        {
            return;
        }
        // Both buttons stay disabled until LoadEvent reports that every load finished.
        randomButton.interactable = false;
        cancelButton.interactable = false;

        EnterMenu2(false);

        // 各アイテムをランダムに選択する
        for (int i = 0; i < avatarDataSets.sets[setsIndex].items.Length; ++i)
        {
            if (menuData.items.Length > 0)
            {
                // Each item gets an entry from randomItem. When the item has colours, the colour
                // is drawn from randomColor for that entry.
                int index = menuData.items[i].randomItem();
                SetItem2(i, index);
                // アイテムのカラーも調整する
                if (menuData.items[i].colors.Length > 0)
                {
                    avatarDataSets.sets[setsIndex].items[i].colorindex = menuData.items[i].randomColor(index);
                }
            }
        }

        // The same mutex pass as InitAvatarData keeps random picks from combining mutually
        // exclusive entries.
        for (int i = 0; i < avatarDataSets.sets[setsIndex].items.Length; i++)
        {
            for (int j = avatarDataSets.sets[setsIndex].items[i].index, k = 0; k < menuData.items[i].items[j].mutex.Length; k++)
            {
                int index = menuData.items[i].items[j].mutex[k];
                // コンフリクト解決
                if (i != index && avatarDataSets.sets[setsIndex].items[index].index > 0)
                {
                    avatarDataSets.sets[setsIndex].items[index].index = 0;
                }
            }
        }

        SaveData();

        // SaveData may have re-enabled undo. It is disabled again until the refresh completes.
        cancelButton.interactable = false;

        // RefreshOneByOne switches models, waits for loading, and then applies offsets and
        // colours.
        StartCoroutine(RefreshOneByOne()); // アバター部品メニューの再設定のコルーチンを始める
        operationCount.RandomEvent();
    }

    // アバター戻すボタンの動作
    public void CancelButton()
    {
        // Undo needs a previous snapshot in slot 1 and at least two valid snapshots.
        if (cancelDataSets.Length < 2 || cancels < 2)
        {
            return;
        }

        if (operationCount.IsRefreshing())
        {
            return;
        }
        randomButton.interactable = false;
        cancelButton.interactable = false;

        EnterMenu2(false);

        // Slot 1 becomes the current state and is written to disk at once.
        avatarDataSets = JsonUtility.FromJson<AvatarDataSets>(cancelDataSets[1]);
        File.WriteAllText(savePath, cancelDataSets[1]); // 現在のアバターデータを保存する（アバターメーカーだけではなく、アバター表示シーンも更新する）
        // Snapshots shift down by one. With cancels 3 and slots [S2,S1,S0], the result is cancels
        // 2 with slot 0 = S1 and slot 1 = S0.
        --cancels;
        for (int i = 0; i < cancels; ++i)
        {
            cancelDataSets[i] = cancelDataSets[i + 1];
        }

        StartCoroutine(RefreshOneByOne()); // アバター部品メニューの再設定のコルーチンを始める
        operationCount.CancelEvent();
    }


    // 現在のアバターデータを保存する
    public void SaveData()
    {
        // A negative count disables saving entirely, including the disk write.
        if (cancels < 0) {
            return;
        }
        // Snapshots shift toward older slots, and the oldest one drops off the end.
        for (int i = cancelDataSets.Length - 1; i > 0; --i)
        {
            cancelDataSets[i] = cancelDataSets[i - 1];
        }
        cancelDataSets[0] = JsonUtility.ToJson(avatarDataSets);
        File.WriteAllText(savePath, cancelDataSets[0]); // 現在のアバターデータを保存する（アバターメーカーだけではなく、アバター表示シーンも更新する）
        // The count grows with each save but never exceeds the buffer length. With 2 slots it
        // stays at 2 after the second save.
        ++cancels;
        if (cancels > cancelDataSets.Length)
        {
            cancels = cancelDataSets.Length;
        }
        // Undo is offered immediately unless a refresh is running, in which case LoadEvent enables
        // it later.
        if (!operationCount.IsRefreshing())
        {
            cancelButton.interactable = true;
        }
    }

    // 現在のアバターのサンプルを保存する
    public void SaveSample()
    {
        String data = JsonUtility.ToJson(avatarDataSets);
        // The slot wraps with maxSaves. randomPoint 52 with maxSaves 50 writes slot 2, overwriting
        // an older sample.
        File.WriteAllText(randomPath + (randomPoint % maxSaves) + ".txt", data);
        ++randomPoint;
    }

    // ランダムサンプルを再現する
    public void LoadSample()
    {
        // Sample loading is refused while AvatarMaker is still loading.
        if (avatarMaker.isLoading())
        {
            return;
        }
        // Picks one of the slots written so far, or any of the maxSaves slots once the counter has
        // reached maxSaves. The integer Random.Range excludes its upper bound and returns 0 when
        // both bounds are 0.
        int index = UnityEngine.Random.Range(0, randomPoint < maxSaves ? randomPoint : maxSaves);
        string path = randomPath + index + ".txt";
        // The avatar is cleared first, which saves an undo step. The sample then replaces the data
        // and resets the undo buffer.
        ClearButton();
        EnterMenu2(false);
        if (File.Exists(path))
        {
            // サンプルファイルを読む
            StartCoroutine(LoadAvatarSet(path));
        }
        else
        {
            InitAvatarData();
            RefreshMenu();
        }
    }

    public void CheckData()
    {
        // A record whose item count does not match the menu is replaced with defaults and written
        // immediately.
        if (avatarDataSets.sets[setsIndex].items.Length != menuData.items.Length)
        {
            InitAvatarData();
            File.WriteAllText(savePath, JsonUtility.ToJson(avatarDataSets)); // 現在のアバターデータを保存する（アバターメーカーだけではなく、アバター表示シーンも更新する）
            return;
        }
        for (int i = 0; i < avatarDataSets.sets[setsIndex].items.Length; ++i)
        {
            int index = avatarDataSets.sets[setsIndex].items[i].index;
            // An entry index outside the item's list is reset to 0, so later lookups of
            // menuData.items[i].items[index] stay in range.
            if (index < 0 || index >= menuData.items[i].items.Length)
            {
                avatarDataSets.sets[setsIndex].items[i].index = 0;
                index = 0;
            }
            // The stored colour is passed through the entry's inColorRange, and parts are checked
            // with checkPart, before the mutex pass.
            avatarDataSets.sets[setsIndex].items[i].colorindex = menuData.items[i].items[index].inColorRange(avatarDataSets.sets[setsIndex].items[i].colorindex);
            avatarDataSets.sets[setsIndex].items[i].checkPart();
        }

        for (int i = 0; i < avatarDataSets.sets[setsIndex].items.Length; i++)
        {
            for (int j = avatarDataSets.sets[setsIndex].items[i].index, k = 0; k < menuData.items[i].items[j].mutex.Length; k++)
            {
                int index = menuData.items[i].items[j].mutex[k];
                // コンフリクト解決
                if (i != index && avatarDataSets.sets[setsIndex].items[index].index > 0)
                {
                    avatarDataSets.sets[setsIndex].items[index].index = 0;
                }
            }
        }

        // The repaired record is written back even when nothing changed.
        File.WriteAllText(savePath, JsonUtility.ToJson(avatarDataSets)); // 現在のアバターデータを保存する（アバターメーカーだけではなく、アバター表示シーンも更新する）
    }

    // メニュバーを隠せるもの表示するもの
    public void HideMenu(bool hide)
    {
        // Repeated requests for the current state are ignored.
        if (hiding == hide)
        {
            return;
        }

        // Targets are computed on the first call, from the layout at that moment: the menu moves
        // left by twice its width, and the button and board move right by their width.
        if (menuTargetX == menuOrignX)
        {
            menuOrignX = menu.transform.position.x; // アバター部品メニューのもともとのポジション
            showOrignX = showButton.transform.position.x; // 表示アバター部品メニューボタンのもともとのポジション
            boardOrignX = adjustBoard.transform.position.x;

            menuTargetX = Get2DTargetX(menu, menu.GetComponent<RectTransform>().sizeDelta.x * -2);
            showTargetX = Get2DTargetX(showButton, showButton.GetComponent<RectTransform>().sizeDelta.x);
            boardTargetX = Get2DTargetX(adjustBoard, adjustBoard.GetComponent<RectTransform>().sizeDelta.x);
        }

        // Hiding closes the second-level menu and slides the menu and board out. The show button
        // slides in after one animation time.
        if (hide)
        {
            EnterMenu2(false); // 二段メニューを閉める
            hiding = true;
            iTween.MoveTo(menu, iTween.Hash("x", menuTargetX, "easeType", "easeInOutExpo", "time", hideAnimeTime)); // メニューを動かす
            if (adjustBoard.activeInHierarchy)
            {
                iTween.MoveTo(adjustBoard, iTween.Hash("x", boardTargetX, "easeType", "easeInOutExpo", "time", hideAnimeTime)); // メニューを動かす
            }
            iTween.MoveTo(showButton, iTween.Hash("x", showTargetX, "easeType", "easeInOutExpo", "time", hideAnimeTime, "delay", hideAnimeTime)); // ボタンを動かす
        }
        else
        {
            // Showing reverses the order: the button leaves first, then the board and menu return
            // after a delay. hiding stays true until the menu's onComplete fires.
            iTween.MoveTo(showButton, iTween.Hash("x", showOrignX, "easeType", "easeInOutExpo", "time", hideAnimeTime)); // ボタンを動かす
            if (adjustBoard.activeInHierarchy)
            {
                iTween.MoveTo(adjustBoard, iTween.Hash("x", boardOrignX, "easeType", "easeInOutExpo", "time", hideAnimeTime, "delay", hideAnimeTime)); // メニューを動かす
            }
            // iTween calls onHidenComplete on this object by name when the menu arrives.
            iTween.MoveTo(menu, iTween.Hash("x", menuOrignX, "easeType", "easeInOutExpo", "time", hideAnimeTime, "delay", hideAnimeTime, "onCompleteTarget", gameObject, "onComplete", "onHidenComplete")); // メニューを動かす
            cameraPathController.Play(-1);
        }

        operationCount.HideEvent(hide);
    }

    public void onHidenComplete()
    {
        // Item clicks are accepted again only after the show animation has finished.
        hiding = false;
        cameraPathController.Play(-1);
    }

    public void SlidingItem()
    {
        // Dragging the item list with a finger while the second-level menu is open closes that
        // menu.
        if (menu2.activeInHierarchy && Input.touchCount > 0)
        {
            EnterMenu2(false);
        }
    }

    // 二段メニュに入る・出る
    public void EnterMenu2(bool enter)
    {
        // Repeated calls for the current state do nothing. This also protects the index resets in
        // the close branch.
        if (menu2.activeInHierarchy == enter)
        {
            return;
        }

        // システム関数を通知
        if (menu1Index >= 0 && menu2Index >= 0 && menuData.items[menu1Index].items[menu2Index].type == "Function")
        {
            // Before the menu opens or closes, the function of the selected Function entry
            // receives "Exit".
            Function(menuData.items[menu1Index].items[menu2Index].path, "Exit");
        }

        if (enter)
        {
            menu2.SetActive(enter);
            menuItem1s[menu1Index].highlight.SetActive(enter);
            if (arrow)
            {
                Destroy(arrow);
            }
            // The arrow is created at the highlight's position and then reparented under menu2.
            // SetParent keeps its world position, so the arrow stays in place but is destroyed
            // with the menu's contents.
            arrow = Instantiate(arrowPrefab, menuItem1s[menu1Index].highlight.transform);
            arrow.transform.SetParent(menu2.transform);
            // The camera moves to the item's preset. When the camera is not animating, the avatar
            // plays its idle animation.
            cameraPathController.Play(menuDataItem1.camera);
            if (!cameraPathController.IsAction())
            {
                avatarMaker.animationController.PlayIdleAnimation();
            }
        }
        else
        {
            // Closing resets the selection and destroys the list, part and colour buttons created
            // for the open item, so the next item starts from empty arrays.
            menu2.SetActive(enter);
            menuItem1s[menu1Index].highlight.SetActive(enter);
            menu1Index = -1;
            menu2Index = -1;
            colorIndex = -1;
            partIndex = -1;
            targetMats = null;
            if (menuItem2s != null)
            {
                foreach (MenuItem2Event obj in menuItem2s)
                {
                    Destroy(obj.gameObject);
                }
                menuItem2s = null;
            }
            if (partItems != null)
            {
                foreach (MenuItem2Event obj in partItems)
                {
                    // A part missing on the avatar left its slot empty in CreateMenu3.
                    if (obj != null)
                    {
                        Destroy(obj.gameObject);
                    }
                }
                partItems = null;
            }
            if (colorItems != null)
            {
                foreach (MenuItem2Event obj in colorItems)
                {
                    Destroy(obj.gameObject);
                }
                colorItems = null;
            }
            cameraPathController.Play(-1);
        }
        // The adjust board is always hidden on open or close. MenuItem2Event opens it again when
        // needed.
        adjustBoard.SetActive(false);

    }

    // パーツ選択メニューの作成
    public void CreateMenu3()
    {
        int num = menuData.items[menu1Index].parts.Length;
        // Items without parts, or without the prefab, get no part list. partItems then stays null.
        if (menuItem3 == null || num < 1)
        {
            return;
        }
        partIndex = -1;
        partItems = new MenuItem2Event[num];
        int row = 0;
        int col = 0;
        for (int i = 0; i < num; ++i)
        {
            // A part missing on the avatar gets no button and takes no grid position.
            if (!avatarMaker.IsPart(partAddress[menu1Index] + i))
            {
                continue;
            }
            GameObject obj = Instantiate(menuItem3, parent3);
            RectTransform rect = obj.GetComponent<RectTransform>();
            partItems[i] = obj.GetComponent<MenuItem2Event>();
            partItems[i].index = i;
            // 項目の位置を設定する
            if (row == col)
            {
                rect.anchoredPosition = new Vector2(rect.anchoredPosition.x, rect.anchoredPosition.y - rect.sizeDelta.y * row);
                ++row;
            }
            else
            {
                rect.anchoredPosition = new Vector2(rect.anchoredPosition.x + rect.sizeDelta.x, rect.anchoredPosition.y - rect.sizeDelta.y * col);
                RectTransform rect2 = partItems[i].image.GetComponent<RectTransform>(); // パーツ画像位置変更
                rect2.anchoredPosition = new Vector2(-rect2.anchoredPosition.x - rect2.sizeDelta.x, rect2.anchoredPosition.y);
                ++col;
            }
            StartCoroutine(LoadImage(menuData.items[menu1Index].parts[i].image, partItems[i].image));
        }
        // メニューブロックの高さの設定
        RectTransform group = parent3.GetComponent<RectTransform>();
        // The height counts only rows, so a trailing left-only button still adds a full row.
        group.sizeDelta = new Vector2(group.sizeDelta.x, menuItem3.GetComponent<RectTransform>().sizeDelta.y * row);
        group.anchoredPosition = new Vector2(0, 0);
    }

    // 調整ボードを表示する
    public void EnterMenu3()
    {
        // データにパーツがあるかで、左のタブのアクセス権を設定
        if (menuDataItem1.parts.Length > 0)
        {
            partMenu.SetActive(true);
            sliderMenu.SetActive(false);
            ChangeButton(false);
            adjustButton.interactable = true;
        }
        else
        {
            ChangeButton(true);
            adjustButton.interactable = false;
        }
        // データにカラーがあるかで、右のタブのアクセス権を設定
        if (menuDataItem1.items[menu2Index].colorlength > 0 && targetMats.Length > 0)
        {
            colorButton.interactable = true;
        }
        else
        {
            colorButton.interactable = false;
        }
    }

    // カラー選択メニューの作成
    public void CreateMenu4()
    {
        if (menuItem4 == null || menuDataItem1.colors.Length < 1)
        {
            return;
        }
        // The swatches cover colors[from] to colors[from+length-1] of the open item.
        int from = menuDataItem1.items[menu2Index].colorfrom;
        int length = menuDataItem1.items[menu2Index].colorlength;
        // colorIndex is reset so the next MenuItem4Event only syncs the UI and does not save.
        colorIndex = -1;
        // 項目のスペースを作る
        if (colorItems != null)
        {
            foreach (MenuItem2Event obj in colorItems)
            {
                Destroy(obj.gameObject);
            }
            colorItems = null;
        }
        colorItems = new MenuItem2Event[length];
        int row = 0;
        int col = 0;
        for (int i = 0; i < length; ++i)
        {
            GameObject obj = Instantiate(menuItem4, parent4);
            RectTransform rect = obj.GetComponent<RectTransform>();
            colorItems[i] = obj.GetComponent<MenuItem2Event>();
            int index2 = from + i;
            colorItems[i].index = index2;
            // 項目の位置を設定する
            if (row == col)
            {
                rect.anchoredPosition = new Vector2(rect.anchoredPosition.x, rect.anchoredPosition.y - rect.sizeDelta.y * row);
                ++row;
            }
            else
            {
                rect.anchoredPosition = new Vector2(rect.anchoredPosition.x + rect.sizeDelta.x, rect.anchoredPosition.y - rect.sizeDelta.y * col);
                RectTransform rect2 = colorItems[i].image.GetComponent<RectTransform>(); // カラー画像位置変更
                rect2.anchoredPosition = new Vector2(-rect2.anchoredPosition.x - rect2.sizeDelta.x, rect2.anchoredPosition.y);
                ++col;
            }
            // Each swatch shows the RGB of its colour definition.
            colorItems[i].image.color = new Color(menuData.items[menu1Index].colors[index2].R, menuData.items[menu1Index].colors[index2].G, menuData.items[menu1Index].colors[index2].B);
        }
        // メニューブロックの高さの設定
        RectTransform group = parent4.GetComponent<RectTransform>();
        group.sizeDelta = new Vector2(group.sizeDelta.x, menuItem4.GetComponent<RectTransform>().sizeDelta.y * row);
        group.anchoredPosition = new Vector2(0, 0);
    }

    public void SwitchMethod(int index1, int index2)
    {
        switch (menuData.items[index1].items[index2].type)
        {
            case "GameObject":
                // Outside a refresh, changing an entry first undoes old exclusions. If this item
                // was excluded by item i, item i is reset to entry 0, and every item excluded by i
                // is restored as well.
                if (!operationCount.IsRefreshing())
                {
                    List<int> removeIndex = new List<int>();
                    if (mutexItems[index1] != index1)
                    {
                        int i = mutexItems[index1];
                        if (RestoreSample(i) && !removeIndex.Contains(i))
                        {
                            removeIndex.Add(i);
                            mutexItems[index1] = index1;
                        }
                        for (int j = 0; j < mutexItems.Length; ++j)
                        {
                            if (mutexItems[j] == i && mutexItems[j] != j && !removeIndex.Contains(j) && RestoreSample(j))
                            {
                                removeIndex.Add(j);
                                mutexItems[j] = j;
                            }
                        }
                    }

                    // When the new entry excludes others, items previously excluded by this item
                    // are freed before the new exclusions are recorded.
                    if(menuData.items[index1].items[index2].mutex.Length > 0)
                    {
                        for (int i = 0; i < mutexItems.Length; ++i)
                        {
                            if(mutexItems[i] == index1)
                            {
                                mutexItems[i] = i;
                            }
                        }
                    }

                    // Each item in the new mutex list is reset to entry 0 if it had an object, and
                    // is marked as excluded by this item. Items that it had excluded in turn are
                    // restored too.
                    for (int j = 0; j < menuData.items[index1].items[index2].mutex.Length; ++j)
                    {
                        int index = menuData.items[index1].items[index2].mutex[j];
                        if (RestoreSample(index))
                        {
                            removeIndex.Add(index);
                        }
                        mutexItems[index] = index1;
                        for (int k = 0; k < mutexItems.Length; ++k)
                        {
                            if (mutexItems[k] == index && mutexItems[k] != k && !removeIndex.Contains(k) && RestoreSample(k))
                            {
                                removeIndex.Add(k);
                                mutexItems[k] = k;
                            }
                        }
                    }
                    // Every item that was reset also has its part offsets and colour cleared.
                    // ClearItem runs after all the restores.
                    for (int i = 0; i < removeIndex.Count; ++i)
                    {
                        ClearItem(removeIndex[i]);
                    }
                }
                else
                {
                    // During a refresh, exclusions are only recorded. RefreshOneByOne decides
                    // which items to load, so nothing is reset here.
                    for (int j = 0; j < menuData.items[index1].items[index2].mutex.Length; ++j)
                    {
                        mutexItems[menuData.items[index1].items[index2].mutex[j]] = index1;
                    }
                }

                if (!operationCount.GetChanges())
                {
                    clearButton.interactable = false;
                }

                if (index2 > 0)
                {
                    if (menuData.items[index1].supply.Length > 0)
                    {
                        // With supply slots, the path is a comma list: the first name goes to the
                        // main slot, and each following name to a supply slot. For "a,,c" with two
                        // supply slots, the main slot loads a, supply 0 is deleted and supply 1
                        // loads c.
                        String[] paths = menuData.items[index1].items[index2].path.Split(',');
                        avatarMaker.ChangeObject(menuData.items[index1].index, paths[0], index1, index2);
                        for (int i = 0; i < menuData.items[index1].supply.Length; ++i)
                        {
                            if (i + 1 < paths.Length)
                            {
                                if (paths[i + 1] != String.Empty)
                                {
                                    avatarMaker.ChangeObject(menuData.items[index1].supply[i], paths[i + 1], index1, index2);
                                }
                                else
                                {
                                    avatarMaker.DeleteObject(menuData.items[index1].supply[i], index1);
                                    LoadEvent(index1);
                                }
                            }
                            else
                            {
                                // A supply slot with no name in the list keeps its object. A load
                                // is still reported for it.
                                LoadEvent(index1);
                            }
                        }
                    }
                    else
                    {
                        avatarMaker.ChangeObject(menuData.items[index1].index, menuData.items[index1].items[index2].path, index1, index2);
                    }
                }
                else
                {
                    // Entry 0 removes the main object and every supply object, reporting one load
                    // for each.
                    avatarMaker.DeleteObject(menuData.items[index1].index, index1);
                    LoadEvent(index1);
                    for (int i = 0; i < menuData.items[index1].supply.Length; ++i)
                    {
                        avatarMaker.DeleteObject(menuData.items[index1].supply[i], index1);
                        LoadEvent(index1);
                    }
                }
                break;
            case "Material":
                // The entry's path is loaded as a material into the item's current materials
                // through AvatarMaker's coroutine.
                StartCoroutine(avatarMaker.GetMaterialByWWWCor(menuData.items[index1].items[index2].path, avatarMaker.GetMaterial(menuData.items[index1].index, menuData.items[index1].targets, menuData.items[index1].supply)));
                LoadEvent(index1);
                break;
            case "DeleteObject-Material":
                avatarMaker.DeleteObject(menuData.items[index1].index, index1);
                StartCoroutine(avatarMaker.GetMaterialByWWWCor(menuData.items[index1].items[index2].path, avatarMaker.GetMaterial(menuData.items[index1].index, menuData.items[index1].targets, menuData.items[index1].supply)));
                LoadEvent(index1);
                break;
            case "Function":
                // Function entries receive "Load" when switched to.
                Function(menuData.items[index1].items[index2].path, "Load");
                LoadEvent(index1);
                break;
            default: LoadEvent(index1); break;
        }
    }

    public void SetPart(int index1, int partindex, String type, float value, int start = 0)
    {
        if (type == String.Empty)
        {
            return;
        }
        // This bound ends the recursion in the default case once start passes the part's last
        // object.
        if (start >= menuData.items[index1].parts[partindex].gameobject.Length)
        {
            return;
        }

        int address = partAddress[index1] + partindex;
        // The type splits at its last underscore into a mode and a property. "_Symmetry_Position"
        // gives mode "_Symmetry" and property "_Position". "_Position" alone gives an empty mode.
        int underbarindex = type.LastIndexOf('_');
        String method = type.Substring(0, underbarindex);
        String propertyname = type.Substring(underbarindex);

        switch (method)
        {
            // An empty mode applies the value to every object of the part from start onward.
            case "":
                for (int i = start; i < menuData.items[index1].parts[partindex].gameobject.Length; ++i)
                {
                    avatarMaker.SetPart(address, i, propertyname, value);
                }
                break;
            // Symmetry: the first object gets the value and the rest get its negation, which
            // mirrors paired objects.
            case "_Symmetry":
                avatarMaker.SetPart(address, start, propertyname, value);
                for (int i = start + 1; i < menuData.items[index1].parts[partindex].gameobject.Length; ++i)
                {
                    avatarMaker.SetPart(address, i, propertyname, -value);
                }
                break;
            case "_Single":
                avatarMaker.SetPart(address, start, propertyname, value);
                break;
            case "_Reverse":
                for (int i = start; i < menuData.items[index1].parts[partindex].gameobject.Length; ++i)
                {
                    avatarMaker.SetPart(address, i, propertyname, -value);
                }
                break;
            // This mode applies only negative values. A positive value leaves the objects
            // unchanged.
            case "_OnlyMinus":
                for (int i = start; i < menuData.items[index1].parts[partindex].gameobject.Length; ++i)
                {
                    if (value < 0)
                    {
                        avatarMaker.SetPart(address, i, propertyname, value);
                    }
                }
                break;
            // Any other mode applies the property to the object at start, then recurses with the
            // mode as the new type on the following objects. "_Position_Rotation" sets rotation on
            // object 0 and position on objects 1 onward.
            default:
                avatarMaker.SetPart(address, start, propertyname, value);
                SetPart(index1, partindex, method, value, start + 1);
                break;
        }
    }

    public void SetColor(int index1, int index2, int colorindex, Material[] materials)
    {
        // No materials, or an entry without colours that is not a Material entry, means there is
        // nothing to colour.
        if (materials.Length <= 0 || (menuData.items[index1].items[index2].colorlength == 0 && menuData.items[index1].items[index2].type != "Material"))
        {
            return;
        }
        MenuDataColor md = menuData.items[index1].colors[colorindex];
        // A colour with a path is loaded as a material. Otherwise the colour values are set
        // directly on each material.
        if (md.path.Length > 0)
        {
            StartCoroutine(avatarMaker.GetMaterialByWWWCor(md.path, materials));
        }
        else
        {
            for (int i = 0; i < materials.Length; ++i)
            {
                if (materials[i] != null)
                {
                    // Materials using shaderName get HSV floats. The extra channel comes from the
                    // stored colour value, except for a "_Value" channel while the menu is open,
                    // where the swatch's own V is kept.
                    if (materials[i].shader.name == shaderName)
                    {
                        materials[i].SetFloat("_Hue", md.H);
                        materials[i].SetFloat("_Saturation", md.S);
                        materials[i].SetFloat("_Value", md.V);
                        if (menu1Index < 0 || md.A.type != "_Value")
                        {
                            materials[i].SetFloat(md.A.type, avatarDataSets.sets[setsIndex].items[index1].colorvalue);
                        }
                    }
                    else
                    {
                        // Materials using any other shader get plain RGB.
                        materials[i].color = new Color(md.R, md.G, md.B);
                    }
                }
            }
        }

    }
    // アイテムのマテリアルを替える
    public void ReBindMaterial(int index, int index1, int index2)
    {
        if (index1 < 0)
        {
            return;
        }
        // Called after an item's objects change, to bind its materials again under the given
        // avatar index.
        avatarMaker.FindMat(index, menuData.items[index1].mats); // アバターのマテリアルを認識
        if (menu1Index >= 0)
        {
            // When the menu is open, targetMats is refreshed so the colour controls edit the new
            // materials.
            targetMats = avatarMaker.GetMaterial(index, menuData.items[index1].targets, menuData.items[index1].supply);
        }
        // Only real entries with a colour range get the stored colour reapplied.
        if (index2 > 0 && menuData.items[index1].items[index2].colorlength > 0)
        {
            SetColor(index1, index2, avatarDataSets.sets[setsIndex].items[index1].colorindex, avatarMaker.GetMaterial(index, menuData.items[index1].targets, menuData.items[index1].supply)); // アバターの色を調整のメソッドを呼ぶ
        }
    }

    // アイテムのコンフリクトをリセットする
    public void ConflictReset(int index, int index1, int index2)
    {
        if (index1 < 0)
        {
            return;
        }
        // Applies this item's conflict strings against each item it lists, using that item's
        // current entry.
        for (int i = 0; i < menuData.items[index1].conflict.Length && i < menuData.items[index1].items[index2].conflict.Length; ++i)
        {
            SetConflict(index, index1, menuData.items[index1].conflict[i], -1, menuData.items[index1].items[index2].conflict[i]);
        }
        // Items that list this item as a conflict reapply their own current entry's string for
        // this item's new entry index2.
        for (int i = 0; i < menuData.items.Length; ++i)
        {
            for (int j = 0; j < menuData.items[i].conflict.Length; ++j)
            {
                if (menuData.items[i].conflict[j] == index1)
                {
                    int index3 = avatarDataSets.sets[setsIndex].items[i].index;
                    if (j < menuData.items[i].items[index3].conflict.Length)
                    {
                        SetConflict(menuData.items[i].index, i, index1, index2, menuData.items[i].items[index3].conflict[j]);
                    }
                }
            }
        }
    }

    public void SetConflict(int index, int index1, int conflict, int index2, String conflictss)
    {
        // Words are grouped in blocks of len*3, where len is the conflicting item's entry count
        // plus one. Each block's first word is a flag, and the data for entry index2 sits at
        // offsets index2+1, +len and +2len.
        int len = menuData.items[conflict].items.Length + 1;
        if (index2 < 0)
        {
            index2 = avatarDataSets.sets[setsIndex].items[conflict].index;
        }
        String[] words = conflictss.Split(';');
        for (int i = 0; i < words.Length; i += len * 3)
        {
            int j = i + index2 + 1;
            if (j < words.Length)
            {
                String[] flag = words[i].Split('_');
                if (flag.Length < 2)
                {
                    continue;
                }
                // With more than one block, the flag becomes "_" plus its first part. A single
                // block uses "?".
                if (words.Length > len * 3)
                {
                    flag[0] = "_" + flag[0];
                }
                else
                {
                    flag[0] = "?";
                }
                String[] datas = new string[3];
                for (int p = 0; p < 3; ++p)
                {
                    datas[p] = String.Empty;
                }
                // Worked example: with 2 entries (len 3), index2 1 and 9 words, j starts at 2, so
                // the data is words 2, 5 and 8.
                for (int p = 0; p < 3; ++p)
                {
                    datas[p] = words[j];
                    j += len;
                    if (j >= words.Length)
                    {
                        break;
                    }
                }
                avatarMaker.SetConflict(index, flag[0], datas);
            }
        }
    }

    public bool CheckLoadings(int index1, int index2)
    {
        // During a refresh any entry counts as current. Otherwise the result is true only when
        // index2 is still the stored entry for the item.
        if (operationCount.IsRefreshing())
        {
            return true;
        }
        return avatarDataSets.sets[setsIndex].items[index1].index == index2;
    }

    public void SetChange(int index1)
    {
        // The clear button is enabled when this item has changes. It is disabled only when no item
        // has any changes left.
        if (operationCount.GetChange(index1))
        {
            if (!clearButton.interactable)
            {
                clearButton.interactable = true;
            }
        }
        else
        {
            if (clearButton.interactable && !operationCount.GetChanges())
            {
                clearButton.interactable = false;
            }
        }
    }

    // 2DのUIはposition値が取れないので、箇所を動かして中の宇宙でのposion値を取る.
    public float Get2DTargetX(GameObject obj, float offset)
    {
        // The world x of a shifted UI element is measured by moving its anchoredPosition, reading
        // transform.position, and moving it back. With an offset equal to its width, this returns
        // where the element would sit one width to the right.
        RectTransform rect = obj.GetComponent<RectTransform>();
        float originX = rect.anchoredPosition.x;
        rect.anchoredPosition = new Vector2(originX + offset, rect.anchoredPosition.y);
        float targetX = obj.transform.position.x;
        rect.anchoredPosition = new Vector2(originX, rect.anchoredPosition.y);

        return targetX;
    }
    public float Get2DTargetY(GameObject obj, float offset)
    {
        // Same technique as Get2DTargetX, on the vertical axis.
        RectTransform rect = obj.GetComponent<RectTransform>();
        float originY = rect.anchoredPosition.y;
        rect.anchoredPosition = new Vector2(rect.anchoredPosition.x, originY + offset);
        float targetY = obj.transform.position.y;
        rect.anchoredPosition = new Vector2(rect.anchoredPosition.x, originY);

        return targetY;
    }

    public void ChangeMAC(int index)
    {
    }

    public void LoadEvent(int index1)
    {
        // operationCount.LoadEvent returns true when the refresh is complete. The clear-button
        // state is then rebuilt for every item and random is re-enabled. Undo is enabled only when
        // at least two snapshots exist.
        if (operationCount.LoadEvent())
        {
            for (int i = 0; i < menuData.items.Length; ++i)
            {
                SetChange(i);
            }
            randomButton.interactable = true;
            if (cancels >= 2)
            {
                cancelButton.interactable = true;
            }
        }
    }

    public void SetItem2(int index1, int index2)
    {
        // Selecting the stored entry again changes nothing and sends no message.
        if (avatarDataSets.sets[setsIndex].items[index1].index == index2)
        {
            return;
        }

        int index = avatarDataSets.sets[setsIndex].items[index1].index;
        // When a Function entry is replaced, its function receives "Deconstruction" before the new
        // index is stored.
        if (menuData.items[index1].items[index].type == "Function")
        {
            Function(menuData.items[index1].items[index].path, "Deconstruction");
        }
        avatarDataSets.sets[setsIndex].items[index1].index = index2;
    }

    public void Function(String path, String type)
    {
        // "ObjectName,Method" sends the message to the named scene object, and nothing happens if
        // that object is not found. A path without a comma calls that method on this GameObject.
        // The type string ("Load", "Click", "Exit" or "Deconstruction") is the message argument.
        String[] paths = path.Split(',');
        if (paths.Length > 1)
        {
            GameObject obj = GameObject.Find(paths[0]);
            if (obj != null)
            {
                obj.SendMessage(paths[1], type);
            }
        }
        else
        {
            gameObject.SendMessage(path, type);
        }
    }

    public bool RestoreSample(int index1)
    {
        // Resets the item to entry 0 and deletes its object. The result reports whether the item
        // held another entry, which SwitchMethod uses to decide which items to clear.
        if (avatarDataSets.sets[setsIndex].items[index1].index != 0)
        {
            SetItem2(index1, 0);
            avatarMaker.DeleteObject(menuData.items[index1].index, index1);
            return true;
        }
        return false;
    }

    public int[] GetMutex(int index, int index1, int index2)
    {
        List<int> mutexSlots = new List<int>();
        for (int i = 0; i < menuData.items[index1].items[index2].mutex.Length; ++i)
        {
            // Converts the entry's mutex item indexes into the avatar slot indexes of those items.
            mutexSlots.Add(menuData.items[menuData.items[index1].items[index2].mutex[i]].index);
        }
        return mutexSlots.ToArray();
    }
}
