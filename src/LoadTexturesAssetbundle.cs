/*
 * Draws two IMGUI buttons, each starting a coroutine that loads an asset bundle from
 * StreamingAssets/IOS through WWW and logs every asset in it. One coroutine applies the first
 * asset as an animation clip to up to two Animation components. The other puts the second asset on
 * the first material of SkinnedMeshRenderer as its main texture. Each bundle is unloaded with
 * false afterwards, so the assets already taken from it stay usable.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LoadTexturesAssetbundle : MonoBehaviour {

    public SkinnedMeshRenderer SkinnedMeshRenderer;
    public string FilePath;

    public Animation CurAnimation;
    public Animation CurLegAnimation;
    // Use this for initialization
    void Start () {
	
	}
	
 
    void OnGUI() {
        if (GUI.Button(new Rect(200, 100, 100, 100), "获取texture")) {
 
            StartCoroutine("LoadTextureAssetbundle");
        }


        if (GUI.Button(new Rect(200, 200, 100, 100), "获取测试动画")) {

            StartCoroutine("LoadAnimationAssetbundle");
        }
    }

    private IEnumerator LoadAnimationAssetbundle()
    {
        FilePath = "file://" + Application.streamingAssetsPath + "/IOS/dalvirex_01_idle";
        WWW download = new WWW(FilePath);
        // Yielding 1 waits a single frame; the following yield on the request waits until the
        // download ends.
        if (!download.isDone)
        {
            yield return 1;
        }

        yield return download;

        Object[] objset = download.assetBundle.LoadAllAssets();
        foreach(Object c in objset) {
            Debug.Log(c);
        }
        
       
        

        // LoadAllAssets is called again and the first asset is taken; the as cast gives null when
        // it is not an AnimationClip.
        AnimationClip anim = download.assetBundle.LoadAllAssets()[0] as AnimationClip;

        Debug.Log("anim:" + anim);

        if (CurAnimation != null) {
            CurAnimation.AddClip(anim, anim.name);
            CurAnimation.clip = anim;
            CurAnimation.Play();
        }

        if (CurLegAnimation != null) {
            CurLegAnimation.AddClip(anim, anim.name);
            CurLegAnimation.clip = anim;
            CurLegAnimation.Play();
        }
        // Passing false frees the bundle but keeps the clip that the Animation components now use.
        download.assetBundle.Unload(false);
    }

    private IEnumerator LoadTextureAssetbundle() {
        FilePath = "file://" + Application.streamingAssetsPath + "/IOS/t_girl_body_02";
        WWW download = new WWW(FilePath);
        if (!download.isDone) {
            yield return 1;
        }

        yield return download;

        Object[] objset = download.assetBundle.LoadAllAssets();
        foreach (Object c in objset) {
            Debug.Log(c);
        }

        // Takes the second asset of the bundle; the as cast gives null when it is not a Texture.
        Texture texture = download.assetBundle.LoadAllAssets()[1] as Texture;
 
        // Renderer.materials returns instances, so only this renderer's copy of the material gets
        // the texture.
        SkinnedMeshRenderer.materials[0].mainTexture = texture;
        download.assetBundle.Unload(false);
  
        
    }
}
