/*
 * Starts effect loads through the shared LoadAssetBundle singleton, clears effects by destroying
 * every object carrying MarkBehaviour, and replays the last effect on request. Local and server
 * loads both record LastEffectPath, then start the load coroutine only when IsloadingRes is false,
 * setting it true first so later requests only update the path. CheckEffectModeIsRunning stores
 * the mode flag and resets IsloadingRes; the replay handler registered in Start checks that flag.
 */
using UnityEngine;
using System.IO;
public class LoadEffectBehaviour : MonoBehaviour {

	private MarkBehaviour [] _markBehaviour ; 



	private string _isEffectRunningMode; 

	// Use this for initialization
	void Start () {
		_markBehaviour =  FindObjectsOfType<MarkBehaviour> ();

			

		LoadAssetBundle.GetInStance ().OnReClearEffected += (s,t)=>{
			// 移除掉特效
			ClearLastEffect();
		} ; 


		// Replays only when the mode set by CheckEffectModeIsRunning is "1" and LastEffectPath is
		// non-empty; this call leaves IsloadingRes as it is.
		LoadAssetBundle.GetInStance ().OnReStartEffectCorEffected += (s,t)=>{
			// 重新播放上一个特效
			if(_isEffectRunningMode == "1" && LoadAssetBundle.GetInStance().LastEffectPath != null &&!string.IsNullOrEmpty(LoadAssetBundle.GetInStance().LastEffectPath)){
				LoadAssetBundle.GetInStance().StartEffectLoadFileCor(LoadAssetBundle.GetInStance().LastEffectPath);
			}
		};


	}


	/// <summary>
	/// 加载本地特效视频 
	/// </summary>
	/// <param name="path">Path.</param>
	/// <param name="effectType">Effect type.</param>
	public void StartEffectThread(string path,EffctType effectType = EffctType.Normal){
		if (!LoadAssetBundle.GetInStance ().IsloadingRes) {			
			// Passes EffctType.Normal whatever effectType is given, and does nothing while a load
			// is marked as running.
			LoadLocalEffectObj (path, EffctType.Normal);
		}
	} 

	/// <summary>
	/// 加载服务器视频
	/// </summary>
	/// <param name="path">Path.</param>
	public void StartLoadServerEffect(string path){
		LoadServerEffectObj (path, EffctType.Normal);
	}

	/// <summary>
	/// 加载本地视频
	/// </summary>
	/// <param name="path">Path.</param>
	public void StartLoadLocalEffect(string path){
		LoadLocalEffectObj (path, EffctType.Normal);
	}

	/// <summary>
	/// 加载服务器视频
	/// </summary>
	/// <param name="path">Path.</param>
	/// <param name="effectType">Effect type.</param>
	public void LoadServerEffectObj(string path,EffctType effectType = EffctType.Normal){

		// A null or empty path still overwrites LastEffectPath, so a later replay finds nothing to
		// play, and the busy flag is cleared.
		if (path == null || string.IsNullOrEmpty (path) || path.Length == 0) {
			LoadAssetBundle.GetInStance ().LastEffectPath = path; 

			LoadAssetBundle.GetInStance ().IsloadingRes = false;
			return;
		}


		// Recorded even while a load is running, so a replay targets the newest request rather
		// than the one in progress.
		LoadAssetBundle.GetInStance ().LastEffectPath = path; 

		if (!LoadAssetBundle.GetInStance ().IsloadingRes) {			
			// Set before the coroutine starts so another call made meanwhile does not start a
			// second load.
			LoadAssetBundle.GetInStance ().IsloadingRes = true; 
			LoadAssetBundle.GetInStance ().StartEffectLoadFileCor (path);
		}


	}

	/// <summary>
	/// 设置特效播放模式
	/// </summary>
	/// <param name="flag">Flag.</param>
	public void CheckEffectModeIsRunning(string flag){
		this._isEffectRunningMode = flag; 
		// Clearing the flag here is what lets the next load request start.
		LoadAssetBundle.GetInStance ().IsloadingRes = false; 
	}

	/// <summary>
	/// 暂停特效
	/// </summary>
	/// <param name="flag">Flag.</param>
	public void StopEffectCor(string flag){
		this.ClearLastEffect (); 
		this.ClearGC (); 
	}

	/// <summary>
	/// 加载本地特效播放路径
	/// </summary>
	/// <param name="path">Path.</param>
	/// <param name="effectType">Effect type.</param>
	public void LoadLocalEffectObj(string path,EffctType effectType = EffctType.Normal){

		string effectPath = null; 

		if (path == null || string.IsNullOrEmpty (path) || path.Length == 0) {
			// Unlike the server path, an empty path here leaves IsloadingRes unchanged.
			LoadAssetBundle.GetInStance ().LastEffectPath = path; 

			return;
		}

		string folder = Application.streamingAssetsPath+"/Android"; 

		// Example: path "fx/a.bundle" becomes the streaming assets folder plus
		// "/Android/fx/a.bundle".
		effectPath = Path.Combine(folder,path); 

		LoadAssetBundle.GetInStance ().LastEffectPath = effectPath; 

		if (!LoadAssetBundle.GetInStance ().IsloadingRes) {			
			LoadAssetBundle.GetInStance ().IsloadingRes = true; 
			LoadAssetBundle.GetInStance ().StartEffectLoadFileCor (effectPath);
		}


	}

	public void LoadEffectObj(string path,EffctType effectType = EffctType.Normal){
		LoadAssetBundle.GetInStance ().GetAllGameObjectSync (path);
	}

	/// <summary>
	/// 清除特效源
	/// </summary>
	public void ClearLastEffect(){
		// Re-queries the scene on each call, so effects spawned after Start are included;
		// GameObject.Destroy takes effect at the end of the frame.
		_markBehaviour =  FindObjectsOfType<MarkBehaviour> ();
		if (_markBehaviour.Length > 0) {
			
			for (int i = 0; i < _markBehaviour.Length; i++) {
				GameObject.Destroy (_markBehaviour [i].gameObject);
			}
		}
	}

	/// <summary>
	/// Clears the GC.
	/// </summary>
	public void ClearGC(){
		// 进行GC。
		Resources.UnloadUnusedAssets (); 
		System.GC.Collect ();
	} 


}
