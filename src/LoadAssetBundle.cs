/*
 * Loads filter-effect prefabs from Unity asset bundles, by WWW download or from file, instantiates
 * them into CurrentObj, reports "1" or "0" through DllImportHelper.FilterEffectLoadingStatus and
 * releases each bundle afterwards. A singleton from GetInStance hosts the coroutines, which are
 * started and stopped by the Start/Stop and Cancel methods. IsloadingRes, IsLoadingFilter,
 * LoadEffectCor and CurrentObj are shared between those methods and the coroutines.
 * OnReClearEffected is raised just before a new object is instantiated. OnReStartEffectCorEffected
 * is raised when a file load finds LastEffectPath no longer equals its path.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// 异步加载容量大的资源。还需修改添加路径参数，启动自动开启已有ab包的加载。
/// </summary>
public class LoadAssetBundle : MonoBehaviour

{
	
	private static LoadAssetBundle _instance;

	public event EventHandler OnReClearEffected;
	public event EventHandler OnReStartEffectCorEffected;

	/// <summary>
	/// Returns the cached instance, else any LoadAssetBundle already in the scene, else a new
	/// GameObject named "LoadAssetBundle" hosting one; the `!` test uses Unity's object bool, so a
	/// destroyed component also counts as missing.
	/// </summary>
	public static LoadAssetBundle GetInStance()
	{
		if (!_instance)
		{
			// 如果场景中有另外的，就直接进行赋值  
			_instance = GameObject.FindObjectOfType<LoadAssetBundle>();
			if (!_instance)
			{
				GameObject container = new GameObject();
				container.name = "LoadAssetBundle";
				_instance = container.AddComponent(typeof(LoadAssetBundle)) as LoadAssetBundle;
			}
		}
		return _instance;
	}
	public GameObject CurrentObj;

	public bool IsloadingRes;

	public string PathURL;
	/// <summary>
	/// 包体加载缓存字典
	/// </summary>
	private Dictionary<string,AssetBundle> CurAssetBundleSet=new Dictionary<string, AssetBundle>();
	private WWW _curWWW;

	public IEnumerator LoadEffectCor;
	private bool IsLoadingFilter;
	/// <summary>
	/// Only one WWW load runs at a time: while LoadEffectCor is set, the call only sets
	/// IsLoadingFilter and starts nothing; LoadEffectCor is cleared by StopEffectCor or when the
	/// coroutine ends or fails.
	/// </summary>
	public void StartEffectCor(string objName,string path="")
	{
		IsLoadingFilter=true;
		if(LoadEffectCor == null)
		{
			LoadEffectCor=GetAssetBundleObjByWWWCor(objName,path);
			StartCoroutine(LoadEffectCor);
		}

	}
	/// <summary>
	/// Clearing LoadEffectCor lets the next StartEffectCor run, and any object instantiated so far
	/// is destroyed.
	/// </summary>
	public void StopEffectCor()
	{
		IsLoadingFilter=false;
		if(LoadEffectCor!=null)
		{
			StopCoroutine(LoadEffectCor);
			LoadEffectCor=null;
		}
		IsloadingRes=false;
		if(CurrentObj)
		{
			Destroy(CurrentObj);
		}
	}

	private AssetBundle CurAssetBundle;
	private string _lastPath;

	public string LastEffectPath;
	/// <summary>
	/// The coroutine is started by name so that StopEffectLoadFileCor can stop it with the same
	/// string; _lastPath is what the coroutine compares against before reporting a failed bundle
	/// load.
	/// </summary>
	public void StartEffectLoadFileCor(string path="")
	{
		_lastPath = path;
		IsLoadingFilter = true;
		if (path != null) {
			//加载ab包
			StartCoroutine ("GetAssetBundleObjByLoadFromFileAsycCor", path);
		}

	}
	/// <summary>
	/// Only flag "1" stops the named coroutine; any other value just resets the flags and destroys
	/// CurrentObj.
	/// </summary>
	public void StopEffectLoadFileCor(string flag)
	{
		IsLoadingFilter=false;
		IsloadingRes=false;
		if(flag=="1"){
			StopCoroutine("GetAssetBundleObjByLoadFromFileAsycCor");
		}
		if(CurrentObj)
		{
			Destroy(CurrentObj);
		}
	}

	/// <summary>
	/// On a download error it disposes the request and clears LoadEffectCor without reporting any
	/// status; on success it loads objName, raises OnReClearEffected, instantiates, reports, and
	/// waits one frame before Unload(false), which frees the bundle but keeps the assets loaded
	/// from it.
	/// </summary>
	public IEnumerator GetAssetBundleObjByWWWCor(string objName,string path="")
	{
		WWW curWWW = new WWW(path);
		yield return curWWW;
		if (curWWW.error != null) {
			IsloadingRes = false;
			curWWW.Dispose ();
			LoadEffectCor = null;
			yield break;
		} else {
			AssetBundle curBundleObj= curWWW.assetBundle;
			AssetBundleRequest objQ = curBundleObj.LoadAssetAsync (objName, typeof(GameObject));
			yield return objQ;
			//这里删除原先的滤镜物体
			OnReClearEffectedEvent ();
			CurrentObj = Instantiate (objQ.asset) as GameObject;
			if (CurrentObj != null) {
				DllImportHelper.FilterEffectLoadingStatus("1",path);
			}else{
				DllImportHelper.FilterEffectLoadingStatus("0",path);
			}

			IsloadingRes = false;
			yield return null;
			//释放AB包的，这个操作不要忘记 
			curBundleObj.Unload (false);
		}
		curWWW.Dispose ();
		// LoadEffectCor is cleared so StartEffectCor can start again, and CurrentObj is nulled, so
		// StopEffectCor will no longer destroy this instance.
		Resources.UnloadUnusedAssets ();  
		System.GC.Collect ();   // 因为Unload会死锁Editor，只能调用垃圾回收  
		LoadEffectCor = null;
		CurrentObj = null;
	}



	/// <summary>
	/// A bundle found in CurAssetBundleSet is read synchronously; otherwise it is loaded from file
	/// asynchronously and cached only while this load runs, then unloaded and removed once every
	/// asset is instantiated. On either path, each asset is instantiated only while LastEffectPath
	/// equals path; on a mismatch the bundle is unloaded, its cache entry removed,
	/// OnReStartEffectCorEffected raised and the coroutine exits. The cached branch reports no
	/// status.
	/// </summary>
	public IEnumerator GetAssetBundleObjByLoadFromFileAsycCor(string path)
	{
		//判断是否已经在缓存字典里，如果有，就从字典里读取。
		if (CurAssetBundleSet.ContainsKey (path)) {

			AssetBundle bundle = CurAssetBundleSet [path];
			string[] assetNameSet = bundle.GetAllAssetNames();
			//这里判断是不是当前存入的缓存路径
			foreach (var assetName in assetNameSet) {
				var prefab = bundle.LoadAsset<GameObject> (assetName);
				OnReClearEffectedEvent ();


				// Example: with path "a" and LastEffectPath still "a" the prefab is instantiated;
				// if LastEffectPath became "b" meanwhile, the else branch drops the bundle and
				// exits.
				if (!string.IsNullOrEmpty (LastEffectPath) && LastEffectPath == path) {
					CurrentObj = Instantiate (prefab);
					//加载成功
				} else {
					//矫正
					if (bundle != null)
						bundle.Unload (false);
					bundle = null;
					if (CurAssetBundleSet.ContainsKey (path))
						CurAssetBundleSet.Remove (path);
					
					OnReStartEffectCorEffectedEvent ();

					//如果不是赶紧跳出
					yield break;

				}
			}
		} else {

			//缓存字典里没有数据，就加载到内存中
			AssetBundleCreateRequest bundleLoadRequest = AssetBundle.LoadFromFileAsync(path);  
			yield return bundleLoadRequest;  
			// After yielding, a missing or unreadable file appears as a null assetBundle, which
			// the next checks handle.
			if (bundleLoadRequest.isDone) {  

				AssetBundle curAssetBundle = bundleLoadRequest.assetBundle; 
				//加入缓存字典
				if (!CurAssetBundleSet.ContainsKey (path)&&curAssetBundle!=null) {
					CurAssetBundleSet.Add(path,curAssetBundle);
				}

				// The failure is reported to DllImportHelper only when path is the one most
				// recently given to StartEffectLoadFileCor.
				if (curAssetBundle == null) {   
					IsloadingRes = false;
					//如果为空，代表下一个句滤镜加载问题
					if (!string.IsNullOrEmpty (_lastPath) && _lastPath == path) {
						DllImportHelper.FilterEffectLoadingStatus ("0", path);
					}
					Debug.Log ("Failed to load AssetBundle!");  
					yield break;  
				}  
				string[] assetNameSet = curAssetBundle.GetAllAssetNames();

				// OnReClearEffected is raised before each asset, and with several GameObjects in
				// the bundle CurrentObj ends up holding the last instance.
				foreach (var assetName in assetNameSet) {
					AssetBundleRequest assetLoadRequest = curAssetBundle.LoadAssetAsync<GameObject> (assetName);
					yield return assetLoadRequest;

					var prefab = assetLoadRequest.asset as GameObject;
					OnReClearEffectedEvent ();
					if (!string.IsNullOrEmpty (LastEffectPath) && LastEffectPath == path) {
						CurrentObj = Instantiate (prefab);
						//加载成功
					} else {
						//矫正
						if (curAssetBundle != null)
							curAssetBundle.Unload (false);
						curAssetBundle = null;
						if (CurAssetBundleSet.ContainsKey (path))
							CurAssetBundleSet.Remove (path);

						OnReStartEffectCorEffectedEvent ();
						//如果不是赶紧跳出
						yield break;

					}
				}
				if (curAssetBundle != null)
					curAssetBundle.Unload (false);
				curAssetBundle = null;
				if (CurAssetBundleSet.ContainsKey (path))
					CurAssetBundleSet.Remove (path);
			}
			// Status reflects the last instantiation only; CurrentObj is then nulled, so
			// StopEffectLoadFileCor no longer destroys it.
			if (CurrentObj != null) {
				DllImportHelper.FilterEffectLoadingStatus("1",path);
			}else{
				DllImportHelper.FilterEffectLoadingStatus("0",path);
			}

			IsloadingRes = false;
			CurrentObj=null;
			yield break;
		}
	}



	/// <summary>
	/// Loads the bundle synchronously, instantiates each asset, yields once, then unloads and
	/// collects; unlike the file-async variant it raises no events and reports no status.
	/// </summary>
	public IEnumerator GetAssetBundleObjByLoadFromFileCor(string path="")
	{
		AssetBundle curBundle = AssetBundle.LoadFromFile(path);
		if (curBundle != null) {
			string[] assetNameSet = curBundle.GetAllAssetNames();
			foreach (var assetName in assetNameSet) {
				AssetBundleRequest objQ = curBundle.LoadAssetAsync (assetName, typeof(GameObject));
				CurrentObj = Instantiate (objQ.asset) as GameObject;
			}
		
			IsloadingRes = false;
			yield return 1;

			//释放AB包的，这个操作不要忘记 
			curBundle.Unload (false);
			Resources.UnloadUnusedAssets ();  
			System.GC.Collect ();   // 因为Unload会死锁Editor，只能调用垃圾回收  
		}
		LoadEffectCor = null;
		CurrentObj = null;
	}

	/// <summary>
	/// Synchronous counterpart without a coroutine: raises OnReClearEffected once, instantiates
	/// every asset, reports status for the last instance and releases the bundle in the same call.
	/// </summary>
	public void GetAssetBundleObjByLoadFromFile(string path="")
	{
		AssetBundle curBundle = AssetBundle.LoadFromFile(path);
		if (curBundle != null) {
			string[] assetNameSet = curBundle.GetAllAssetNames();
			OnReClearEffectedEvent ();
			foreach (var assetName in assetNameSet) {
				AssetBundleRequest objQ = curBundle.LoadAssetAsync (assetName, typeof(GameObject));
				CurrentObj = Instantiate (objQ.asset) as GameObject;
			}
			if (CurrentObj != null) {
				DllImportHelper.FilterEffectLoadingStatus("1",path);
			}else{
				DllImportHelper.FilterEffectLoadingStatus("0",path);
			}

			IsloadingRes = false;

			//释放AB包的，这个操作不要忘记 
			curBundle.Unload (false);
			Resources.UnloadUnusedAssets ();  
			System.GC.Collect ();   // 因为Unload会死锁Editor，只能调用垃圾回收  
		}
		CurrentObj = null;
	}
	/// <summary>
	/// PathURL is the input LoadALLGameObject reads, and starting by name lets
	/// CancelCurrentLoadEffectCor stop it.
	/// </summary>
	public void GetAllGameObjectSync(string path)
	{
		PathURL = path;
		StartCoroutine("LoadALLGameObject");
	}

	/// <summary>
	/// Releases the in-flight download in _curWWW and its bundle along with stopping the coroutine,
	/// then destroys CurrentObj.
	/// </summary>
	public void CancelCurrentLoadEffectCor()
	{
		StopCoroutine("LoadALLGameObject");
		IsloadingRes = false;
		//将web释放，以免总是残留在内存当中
		if (_curWWW != null) {
			if (_curWWW.assetBundle != null)
				_curWWW.assetBundle.Unload(false);
			_curWWW.Dispose();
			_curWWW = null;
			
		}
		if(CurrentObj)
			Destroy(CurrentObj);
	}

	/// <summary>
	/// The asset name is the file name without extension, e.g. ".../glow.unity3d" gives "glow"; the
	/// download goes through Unity's cache keyed by UtilHelper.AssetbundleVersion, and the instance
	/// is placed at the prefab's own position and rotation.
	/// </summary>
	public IEnumerator GetAssetBundleObj(string path)
	{
		//得到物体名称
		string objName = System.IO.Path.GetFileNameWithoutExtension(path);  
		WWW w = WWW.LoadFromCacheOrDownload (path, UtilHelper.AssetbundleVersion);
		yield return w;
		if (w.error != null) {
			w.Dispose ();
			yield break;
		}
		AssetBundle curBundleObj= w.assetBundle;
		AssetBundleRequest objQ = curBundleObj.LoadAssetAsync (objName, typeof(GameObject));
		yield return objQ;
		GameObject oj = objQ.asset as GameObject;
		CurrentObj = Instantiate (oj,oj.transform.position,oj.transform.rotation);
		yield return 1;
		//释放AB包的，这个操作不要忘记 
		curBundleObj.Unload (false);
		w.Dispose ();
		
	}

	/// <summary>
	/// Fetches the bundle through the versioned cache and unloads it without loading any asset; on
	/// error it only disposes the request.
	/// </summary>
	public IEnumerator LoadMainGameObject(string path){
		WWW bundle = WWW.LoadFromCacheOrDownload (path, UtilHelper.AssetbundleVersion);
		yield return bundle;
		yield return null;
		if (bundle.error == null)
			bundle.assetBundle.Unload(false);
		bundle.Dispose ();
	}

	private IEnumerator LoadALLGameObject()
	{
		// IsloadingRes acts as a gate: true while this runs, false again once the bundle is
		// released, the download has failed or the load is cancelled.
		if(!IsloadingRes)
		{
			IsloadingRes = true;
			//得到物体名称
			string objName = System.IO.Path.GetFileNameWithoutExtension(PathURL);  
			_curWWW = new WWW(PathURL); 
			yield return _curWWW;
			if (_curWWW.error != null) {
				IsloadingRes = false;
				_curWWW.Dispose ();
				_curWWW = null;
				yield break;
			}
			// The named asset is loaded synchronously for instantiation; all assets are then
			// stored in UtilHelper.DicAssetBundleSet under keys "0", "1", ..., overwriting by
			// index without removing keys beyond this bundle's count.
			UnityEngine.Object obj = _curWWW.assetBundle.LoadAsset (objName);
			AssetBundleRequest objQ = _curWWW.assetBundle.LoadAllAssetsAsync();
			yield return objQ; 
			UnityEngine.Object[] objSet = objQ.allAssets;

			for (int i = 0; i < objSet.Length; i++) {
				UtilHelper.DicAssetBundleSet[i.ToString()] = objSet[i];
			}
			//这里删除原先的滤镜物体
			OnReClearEffectedEvent ();
			//加载当前物体
			UnityEngine.Object curObj = Instantiate(obj);
			if (curObj != null) {
				DllImportHelper.FilterEffectLoadingStatus("1",PathURL);
			}else{
				DllImportHelper.FilterEffectLoadingStatus("0",PathURL);
			}

			CurrentObj = curObj as GameObject;
			// Waits one frame before releasing the bundle and the download.
			yield return null;
			IsloadingRes = false;
			//释放AB包的，这个操作不要忘记 
			_curWWW.assetBundle.Unload(false);
			_curWWW.Dispose ();
			_curWWW = null;
		}

	}

	/// <summary>  
	/// 当前Effect被清除时  
	/// </summary>  
	private void OnReClearEffectedEvent()
	{
		// Both events pass this component's GameObject as sender.
		if (OnReClearEffected != null)
		{
			OnReClearEffected(gameObject, EventArgs.Empty);
		}
	}
	/// <summary>  
	/// 重新开启Effect加载协程 
	/// </summary>  
	private void OnReStartEffectCorEffectedEvent()
	{
		if (OnReStartEffectCorEffected != null)
		{
			OnReStartEffectCorEffected(gameObject, EventArgs.Empty);
		}
	}

}
