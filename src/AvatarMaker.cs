/*
 * Swaps avatar equipment slots at run time. Start sorts each slot as active default, inactive or
 * null, registers the first Animator of each active slot, and records which slots sit under
 * another default slot's object. ChangeObject starts a coroutine that loads an asset bundle, puts
 * its GameObject in place of the slot, carries over body rotation and face blend shapes,
 * re-parents dependent slots, rebinds animators and reports back to the menu controller.
 * DeleteObject brings back the default object or hides a non-default slot. The other methods
 * offset named face transforms, place conflict transforms from comma-separated text, and cache or
 * gather materials for texture loading.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;


using Nethereum.Contracts;
using Nethereum.RPC.Eth.DTOs;
using Nethereum.Hex.HexTypes;

public class AvatarMaker:MonoBehaviour
{
	
	/// <summary>
	/// Slot whose ESAvatarRotateByVerticalScreenBehaviour local rotation is copied onto a
	/// replacement or restored object, so the body keeps its current facing.
	/// </summary>
	public int bodyIndex=4;
	/// <summary>
	/// Materials whose shader name contains this text get _Diffuse and _ToonRamp textures instead
	/// of mainTexture.
	/// </summary>
	public string shaderName="CustomLightingToon";
	/// <summary>
	/// Textures whose name contains this text go to _ToonRamp rather than _Diffuse.
	/// </summary>
	public string skinName="pifu";
	
	public GameObject[] equips;
	public int faceIndex;
	
	/// <summary>
	/// Slots active at Start, kept so DeleteObject can reactivate the original object after a
	/// loaded one replaced it.
	/// </summary>
	private Dictionary<int,GameObject> defaultequips=new Dictionary<int, GameObject>();
	/// <summary>
	/// Maps a slot to the nearest ancestor slot whose default object contains it. Only the direct
	/// link is stored, so IsRelated walks the chain.
	/// </summary>
	private Dictionary<int,int> relatedequips=new Dictionary<int, int>();
	/// <summary>
	/// Paths being loaded now. Each coroutine waits while its path is listed, so one path is never
	/// loaded twice at once.
	/// </summary>
	private List<string> loadings=new List<string>();
	private Dictionary<int,Transform[]> parts=new Dictionary<int, Transform[]>();
	/// <summary>
	/// Per index, three entries per found transform: start position at i*3, euler angles at i*3+1
	/// and scale at i*3+2.
	/// </summary>
	private Dictionary<int,Vector3[]> oldTransform=new Dictionary<int, Vector3[]>();
	private Dictionary<string,Material> mat=new Dictionary<string, Material>();
	
	public AvatarMenuController avatarMenuController;
	public AnimationController animationController;
	/// <summary>
	/// Slot to the id that AnimationController.AddAnimator returned for it.
	/// </summary>
	private Dictionary<int,int> animes=new Dictionary<int,int>();
	
	private string[] paths;
	private string localPath;
	
	void Start()
	{
		// Only searched for when not assigned in the inspector.
		if(avatarMenuController==null)
		{
			avatarMenuController=FindObjectOfType(typeof(AvatarMenuController)) as AvatarMenuController;
		}
		
		if(animationController==null)
		{
			animationController=FindObjectOfType(typeof(AnimationController)) as AnimationController;
		}
		

		localPath=ESSetResourcePathBehaviour.CommonResPath;
		
		paths=new string[equips.Length];
		// paths marks each slot's state: empty for an active default, "remove!" for inactive,
		// "error!" for null, and later the loaded bundle path.
		for(int i=0;i<equips.Length;i++)
		{
            //init equips
			if(equips[i]!=null)
			{
				if(equips[i].activeInHierarchy)
				{
					defaultequips.Add(i,equips[i]);
					paths[i]=string.Empty;
                    //animation
					if(equips[i].GetComponentsInChildren<Animator>().Length>0)
					{
						// Only the first Animator under the slot is registered.
						animes.Add(i,animationController.AddAnimator(equips[i].GetComponentsInChildren<Animator>()[0]));
					}
				}
				else
				{
					paths[i]="remove!";
				}
			}
			else
			{
				paths[i]="error!";
			}
		}
		
		// Climbs the parents of each slot's object; the first one that is a default slot's object
		// is recorded, and setting trans to null ends the climb. If slot 2 hangs under slot 4's
		// object, relatedequips[2] becomes 4.
		for(int i=0;i<equips.Length;i++)
		{
			if(equips[i]==null)
			{
				continue;
			}
			Transform trans=equips[i].transform;
			while(trans)
			{
				trans=trans.parent;
				if(trans==null)
				{
					break;
				}
				for(int j=0;j<equips.Length;j++)
				{
					if(defaultequips.ContainsKey(j)&&defaultequips[j]==trans.gameObject)
					{
						relatedequips.Add(i,j);
						trans=null;
						break;
					}
				}
			}
		}
	}

	/// <summary>
	/// index is the slot to replace; index1 and index2 are only handed on to the menu controller.
	/// Every exit calls LoadEvent(index1), so the menu always hears that the load ended.
	/// </summary>
	public IEnumerator GetAssetBundleObjByWWWCor(int index,string path,int index1,int index2)
	{
		while(loadings.Contains(path))
		{
			yield return new WaitForEndOfFrame();
		}
		
		string filePath = path;
		
		// Paths without a scheme are relative to the common resource folder.
		if(!path.Contains("://"))
		{
			filePath=localPath + filePath;
		}
		
		loadings.Add(path);
		
		WWW www=new WWW(filePath);
		
		while(www.isDone==false)
		{	
			yield return new WaitForEndOfFrame();
		}
		
		if(www.error!=null)
		{
			loadings.Remove(path);
			www.Dispose();
			avatarMenuController.LoadEvent(index1);
			yield break;
		}
		
		{
		
		AssetBundle curBundleObj = www.assetBundle;
		
		// The asset name inside the bundle is the same string as the path.
		AssetBundleRequest abr=curBundleObj.LoadAssetAsync(path,typeof(GameObject));
		
		while(abr.isDone == false)
		{	
			yield return new WaitForEndOfFrame();
		}
		
		loadings.Remove(path);
		
		// Loads the menu no longer wants are dropped. Unload(false) frees the bundle and leaves
		// loaded objects alone.
		if(abr.asset==null||avatarMenuController.CheckLoadings(index1,index2)==false)
		{
			
			curBundleObj.Unload(false);
			www.Dispose();
			
			Resources.UnloadUnusedAssets();
			
			System.GC.Collect();
			
			avatarMenuController.LoadEvent(index1);
			
			yield break;
		}
		
		// Placed under the same parent as the current slot object so it takes its place in the
		// hierarchy.
		GameObject CurrentObj=Instantiate(abr.asset,equips[index].transform.parent) as GameObject;
		
		Animator[] anime=new Animator[0];
		
		// Rotation, blend-shape, animator and child re-parenting carry-over apply only to slots
		// that had a default object.
		if(defaultequips.ContainsKey(index))
		{
			//bodyer
			if(bodyIndex==index)
			{
				ESAvatarRotateByVerticalScreenBehaviour src=equips[index].GetComponentInChildren<ESAvatarRotateByVerticalScreenBehaviour>();
				ESAvatarRotateByVerticalScreenBehaviour dest=CurrentObj.GetComponentInChildren<ESAvatarRotateByVerticalScreenBehaviour>();
				if(src&&dest)
				{
					dest.transform.localRotation=src.transform.localRotation;
				}
			}
			//face
			if(faceIndex==index)
			{
				SetBlendShapeWeightFilterBehaviour dest=CurrentObj.GetComponentInChildren<SetBlendShapeWeightFilterBehaviour>();
				SetBlendShapeWeightFilterBehaviour src=equips[index].GetComponentInChildren<SetBlendShapeWeightFilterBehaviour>();
				if(dest&&src)
				{
					// Weights are copied by index up to the source mesh's blend-shape count.
					for(int i=0;i<src.ObjSkinnedMeshRenderer.sharedMesh.blendShapeCount;i++)
					{
						dest.ObjSkinnedMeshRenderer.SetBlendShapeWeight(i,src.ObjSkinnedMeshRenderer.GetBlendShapeWeight(i));
					}
				}
			}
			//animation
			if(animes.ContainsKey(index))
			{
				anime=CurrentObj.GetComponentsInChildren<Animator>();
			}
			//related
			for(int i=0;i<equips.Length;i++)
			{
				if(i!=index)
				{
					IsRelated(CurrentObj,index,i,i);
				}
			}
		}
		
		// An empty path means the current object is the default, so it is only hidden for later
		// restoring; a previously loaded object is destroyed.
		if(paths[index]==string.Empty)
		{
			defaultequips[index].SetActive(false);
		}
		else
		{
			Destroy(equips[index]);
		}
		
		equips[index]=CurrentObj;
		paths[index]=path;
		
		// The new object's first Animator goes to this slot. Mutex slots from arr[1] on take the
		// next Animators in order; once those run out they fall back to their own first Animator
		// or null. With two new Animators and arr = [a,b,c], b gets anime[1] and c its own.
		if(anime.Length>0)
		{
			animationController.ChangeAnimator(animes[index],anime[0]);
			
			int[] arr=avatarMenuController.GetMutex(index, index1, index2);
			int x=1;
			for(int i=1;i<arr.Length;i++)
			{
				if(animes.ContainsKey(arr[i]))
				{
					if(x<anime.Length)
					{
						animationController.ChangeAnimator(animes[arr[i]],anime[x++]);
					}
					else
					{
						Animator[] animators=equips[arr[i]].GetComponentsInChildren<Animator>();
						if(animators.Length>0)
						{
							animationController.ChangeAnimator(animes[arr[i]],animators[0]);
						}
						else
						{
							animationController.ChangeAnimator(animes[arr[i]],null);
						}
					}
				}
			}
		
			animationController.SynchroAnimation();
			
		}
		
		// Materials are rebound before conflicts are reset, both after the swap and animator
		// changes.
		avatarMenuController.ReBindMaterial(index,index1,index2);
		
		avatarMenuController.ConflictReset(index,index1,index2);
		
		curBundleObj.Unload(false);
		}
		
		www.Dispose();
		
		Resources.UnloadUnusedAssets();
		
		System.GC.Collect();
		
		avatarMenuController.LoadEvent(index1);
	}
	
	/// <summary>
	/// Textures or materials from the bundle are handed to the non-null entries of materials in
	/// turn. Null entries are skipped and do not use up an asset.
	/// </summary>
	public IEnumerator GetMaterialByWWWCor(string path,Material[] materials)
	{
		while(loadings.Contains(path))
		{
			yield return new WaitForEndOfFrame();
		}
		
		string filePath = path;
		
		if(!path.Contains("://"))
		{
			filePath=localPath + filePath;
		}
		
		loadings.Add(path);
		
		WWW www=new WWW(filePath);
		
		while(www.isDone==false)
		{	
			yield return new WaitForEndOfFrame();
		}
		
		if(www.error!=null)
		{
			loadings.Remove(path);
			www.Dispose();
			yield break;
		}
		
		// The path is freed here, before the bundle is read, unlike in GetAssetBundleObjByWWWCor.
		loadings.Remove(path);
		
		{
		
		AssetBundle curBundleObj = www.assetBundle;
		
		UnityEngine.Object[] objs=curBundleObj.LoadAllAssets();
		if(objs.Length>0)
		{
			// n cycles through the bundle's assets. Three non-null materials and two assets give
			// objs[0], objs[1], objs[0].
			int m=0;
			int n=0;
			for(;m<materials.Length;m++)
			{
				if(materials[m]!=null)
				{
					Texture tex=objs[n] as Texture;
					if(tex!=null)
					{
						if(materials[m].shader.name.Contains(shaderName))
						{
							if(tex.name.Contains(skinName))
							{
								materials[m].SetTexture("_ToonRamp",tex);
							}
							else
							{
								materials[m].SetTexture("_Diffuse",tex);
							}
						}
						else
						{
							materials[m].mainTexture=tex;
						}
					}
					else
					{
						// A non-texture asset replaces the array entry outright; the cast gives
						// null if it is not a Material.
						materials[m]=curBundleObj.LoadAllAssets()[n] as Material;
					}
					n++;
					if(n>=objs.Length)
					{
						n=0;
					}
				}
			}
		}
		
		curBundleObj.Unload(false);
		}
		
		www.Dispose();
		
		Resources.UnloadUnusedAssets();
		
		System.GC.Collect();
	}
	
	/// <summary>
	/// An invalid slot or an unchanged path still triggers LoadEvent, so the menu is never left
	/// waiting.
	/// </summary>
	public void ChangeObject(int index,string path,int index1,int index2)
	{
		if(IsObject(index)==false)
		{
			avatarMenuController.LoadEvent(index1);
			return;
		}
		
		if(isModelChange(index, path))
		{
			StartCoroutine(GetAssetBundleObjByWWWCor(index,path,index1,index2));
		}
		else
		{
			equips[index].SetActive(true);
			avatarMenuController.LoadEvent(index1);
		}
	}
	
	/// <summary>
	/// Only a default slot holding a loaded replacement is restored; one already showing its
	/// default is left as is. A non-default slot is hidden and marked "remove!". ConflictReset runs
	/// for every valid slot.
	/// </summary>
	public void DeleteObject(int index,int index1)
	{
		if(IsObject(index)==false)
		{
			return;
		}
			
		if(defaultequips.ContainsKey(index))
		{
			if(paths[index]!=string.Empty)
			{
				defaultequips[index].SetActive(true);
				//bodyer
				if(bodyIndex==index)
				{
					ESAvatarRotateByVerticalScreenBehaviour src=equips[index].GetComponentInChildren<ESAvatarRotateByVerticalScreenBehaviour>();
					ESAvatarRotateByVerticalScreenBehaviour dest=defaultequips[index].GetComponentInChildren<ESAvatarRotateByVerticalScreenBehaviour>();
					if(src&&dest)
					{
						dest.transform.localRotation=src.transform.localRotation;
					}
				}
				
				// Moves dependent slots back from the replacement onto same-named transforms in
				// the default object before the replacement is destroyed.
				for(int i=0;i<equips.Length;i++)
				{
					if(i!=index)
					{
						IsRelated(defaultequips[index],index,i,i);
					}
				}
				
				Destroy(equips[index]);
				equips[index]=defaultequips[index];
				paths[index]=string.Empty;
				
				if(animes.ContainsKey(index))
				{
					// Rebinds this slot and every slot whose direct parent slot is this one, using
					// each slot's current first Animator or null.
					foreach(int key in animes.Keys)
					{
						if(key==index||(relatedequips.ContainsKey(key)&&relatedequips[key]==index))
						{
							Animator[] animator=equips[key].GetComponentsInChildren<Animator>();		
							if(animator.Length>0)
							{
								animationController.ChangeAnimator(animes[key],animator[0]);
							}
							else
							{
								animationController.ChangeAnimator(animes[key],null);
							}
						}
					}
							
					animationController.SynchroAnimation();
				}
				
				avatarMenuController.ReBindMaterial(index,index1,0);
			}
		}
		else
		{
			equips[index].SetActive(false);	
			paths[index]="remove!";
		}
		
		avatarMenuController.ConflictReset(index,index1,0);
	}
	
	/// <summary>
	/// Starting from slot j, follows relatedequips upward until it reaches index, then re-parents
	/// slot i under the transform in obj whose name matches its current parent's name. With 1→2 and
	/// 2→4, index 4 and i 1 reach 4 on the second step. Chains that never reach index do nothing.
	/// </summary>
	public void IsRelated(GameObject obj,int index,int i,int j)
	{
		if(relatedequips.ContainsKey(j))
		{
			if(index==relatedequips[j])
			{
				Transform[] trans=obj.GetComponentsInChildren<Transform>();
				for(int m=0;m<trans.Length;m++)
				{
					// Every name match re-parents again, so if several transforms share the name
					// the last one found wins. A hidden default for the slot moves along with it.
					if(equips[i].transform.parent.name==trans[m].name)
					{
						equips[i].transform.SetParent(trans[m],false);
						if(defaultequips.ContainsKey(i)&&equips[i]!=defaultequips[i])
						{
							defaultequips[i].transform.SetParent(trans[m],false);
						}
					}
				}
			}
			else
			{
				IsRelated(obj,index,i,relatedequips[j]);
			}
		}
	}
	
	public bool IsObject(int index)
	{
		// Unity's object test is false for destroyed objects as well as null ones.
		return index>=0&&index<equips.Length&&equips[index];
	}
	
	public void FindPart(int index,string[] name)
	{
		int length=name.Length;
		Transform[] trans=new Transform[length];
		int i=0;
		for(;i<length;i++)
		{
			// Names are searched only under the face slot's object.
			trans[i]=equips[faceIndex].transform.Find(name[i]);
			if(!trans[i])
			{
				break;
			}

		}
		// If any name is missing, empty arrays are stored so IsPart reports false. Dictionary.Add
		// throws if FindPart runs twice for the same index.
		if(i!=length)
		{
			parts.Add(index,new Transform[0]);
			oldTransform.Add(index,new Vector3[0]);
		}
		else
		{
			parts.Add(index,trans);
			oldTransform.Add(index,new Vector3[length*3]);
			i=0;
			for(;i<length;i++)
			{
				oldTransform[index][i*3]=parts[index][i].localPosition;
				oldTransform[index][i*3+1]=parts[index][i].localEulerAngles;
				oldTransform[index][i*3+2]=parts[index][i].localScale;
			}
		}
	}
	
	public bool IsPart(int index)
	{
		// Throws if FindPart was never called for this index.
		return parts[index].Length>0;
	}
	
	/// <summary>
	/// value is an offset from the stored starting value, not from the current one, so repeated
	/// calls do not add up. objectIndex is an index into the part's transforms.
	/// </summary>
	public void SetPart(int index,int objectIndex,string type,float value)
	{
		if(IsPart(index)==false)
		{
			return;
		}
		
		
		// Single-axis cases keep the other two axes as they are now. The uniform cases add the
		// value to all three stored axes: stored scale (1,1,1) with "_Scale" 0.5 gives
		// (1.5,1.5,1.5), and a later "_ScaleX" 0.2 gives (1.2,1.5,1.5).
		switch(type)
		{
		case "_PositionX":
			parts[index][objectIndex].localPosition=new Vector3(oldTransform[index][objectIndex*3].x+value,parts[index][objectIndex].localPosition.y,parts[index][objectIndex].localPosition.z);
			break;
		case "_PositionY":
			parts[index][objectIndex].localPosition=new Vector3(parts[index][objectIndex].localPosition.x,oldTransform[index][objectIndex*3].y+value,parts[index][objectIndex].localPosition.z);
			break;
		case "_PositionZ":
			parts[index][objectIndex].localPosition=new Vector3(parts[index][objectIndex].localPosition.x,parts[index][objectIndex].localPosition.y,oldTransform[index][objectIndex*3].z+value);
			break;
		case "_RotationX":
			parts[index][objectIndex].localEulerAngles=new Vector3(oldTransform[index][objectIndex*3+1].x+value,parts[index][objectIndex].localEulerAngles.y,parts[index][objectIndex].localEulerAngles.z);
            break;
		case "_RotationY":
			parts[index][objectIndex].localEulerAngles=new Vector3(parts[index][objectIndex].localEulerAngles.x,oldTransform[index][objectIndex*3+1].y+value,parts[index][objectIndex].localEulerAngles.z);
            break;
		case "_RotationZ":
			parts[index][objectIndex].localEulerAngles=new Vector3(parts[index][objectIndex].localEulerAngles.x,parts[index][objectIndex].localEulerAngles.y,oldTransform[index][objectIndex*3+1].z+value);
            break;
		case "_ScaleX":
			parts[index][objectIndex].localScale=new Vector3(oldTransform[index][objectIndex*3+2].x+value,parts[index][objectIndex].localScale.y,parts[index][objectIndex].localScale.z);
            break;
		case "_ScaleY":
			parts[index][objectIndex].localScale=new Vector3(parts[index][objectIndex].localScale.x,oldTransform[index][objectIndex*3+2].y+value,parts[index][objectIndex].localScale.z);
            break;
		case "_ScaleZ":
			parts[index][objectIndex].localScale=new Vector3(parts[index][objectIndex].localScale.x,parts[index][objectIndex].localScale.y,oldTransform[index][objectIndex*3+2].z+value);
            break;
		case "_Position":
			parts[index][objectIndex].localPosition=new Vector3(oldTransform[index][objectIndex*3].x+value,oldTransform[index][objectIndex*3].y+value,oldTransform[index][objectIndex*3].z+value);
            break;
		case "_Rotation":
			parts[index][objectIndex].localEulerAngles=new Vector3(oldTransform[index][objectIndex*3+1].x+value,oldTransform[index][objectIndex*3+1].y+value,oldTransform[index][objectIndex*3+1].z+value);
            break;
		case "_Scale":
			parts[index][objectIndex].localScale=new Vector3(oldTransform[index][objectIndex*3+2].x+value,oldTransform[index][objectIndex*3+2].y+value,oldTransform[index][objectIndex*3+2].z+value);
            break;
		}
	}
	
	public void SetConflict(int index,string flag,string[] vector3s)
	{
		// The last renderer whose name contains flag is chosen; with none, the slot root is used.
		Renderer[] renderers=equips[index].GetComponentsInChildren<Renderer>();
		Transform trans=null;
		for(int j=0;j<renderers.Length;j++)
		{
			if(renderers[j].gameObject.name.Contains(flag))
			{
				trans=renderers[j].transform;
			}
		}
		
		if(null==trans)
		{
			trans=equips[index].transform;
		}
		
		// Climbs to the direct child of the slot root, or stays on the root itself.
		while(trans.parent!=equips[index].transform&&trans!=equips[index].transform)
		{
			trans=trans.parent;
		}
		
		Vector3[] vector3=new Vector3[3];
		vector3[0]=Vector3.zero;
		vector3[1]=Vector3.zero;
		vector3[2]=Vector3.one;
		// vector3s holds position, euler angles and scale as "x,y,z" text. Missing or unparsable
		// parts keep 0, 0 and 1 as defaults, so "0,1.5" for position gives (0,1.5,0).
		for(var i=0;i<3;i++)
		{
			if(vector3s[i].Length>0)
			{
				string[] temp=vector3s[i].Split(',');
				if(temp.Length>0)
				{
					vector3[i].x=float.TryParse(temp[0],out float x)?x:vector3[i].x;
				}
				if(temp.Length>1)
				{
					vector3[i].y=float.TryParse(temp[1],out float y)?y:vector3[i].y;
				}
				if(temp.Length>2)
				{
					vector3[i].z=float.TryParse(temp[2],out float z)?z:vector3[i].z;
				}
			}
		}
		trans.localPosition=vector3[0];
		trans.localEulerAngles=vector3[1];
		trans.localScale=vector3[2];
	}
	
	/// <summary>
	/// Only default slots are handled. For each entry, the first renderer with exactly that object
	/// name is used and the loop then breaks, even if the material index is out of range.
	/// </summary>
	public void FindMat(int index,MenuDataMat[] menuDataMats)
	{
		if(!defaultequips.ContainsKey(index)||menuDataMats.Length==0)
		{
			return;
		}
		
		Renderer[] renderers=equips[index].GetComponentsInChildren<Renderer>();
		
		foreach(MenuDataMat data in menuDataMats)
		{
			foreach(Renderer ren in renderers)
			{
				if(ren.gameObject.name==data.gameobject)
				{
					if(data.no>=0&&data.no<ren.materials.Length)
					{
						// If the cached material has the same name as the one now on the renderer,
						// its textures are copied over first. The cache then points at the
						// renderer's current material.
						if(mat.ContainsKey(data.name))
						{
							if(ren.materials[data.no].name==mat[data.name].name)
							{
								if(mat[data.name].shader.name.Contains(shaderName))
								{
									ren.materials[data.no].SetTexture("_Diffuse",mat[data.name].GetTexture("_Diffuse"));
									ren.materials[data.no].SetTexture("_ToonRamp",mat[data.name].GetTexture("_ToonRamp"));
								}
								else
								{
									ren.materials[data.no].mainTexture=mat[data.name].mainTexture;
								}
							}
							mat[data.name]=ren.materials[data.no];
						}
						else
						{
							mat.Add(data.name,ren.materials[data.no]);
						}
					}
					break;
				}
			}
		}
	}
	
	public Material[] GetMaterial(int index,string[] targets,int[] supply)
	{
		List<Material> list=new List<Material>();
		
		// With targets given, the result matches targets one to one, with null where nothing is
		// cached.
		if(targets.Length>0)
		{
			for(int i=0;i<targets.Length;i++)
			{
				if(mat.ContainsKey(targets[i]))
				{
					list.Add(mat[targets[i]]);
				}
				else
				{
					list.Add(null);
				}
			}
			return list.ToArray();
		}
		
		Renderer[] renderers=equips[index].GetComponentsInChildren<Renderer>();
		
		// Renderers of slots whose direct parent slot is index are left out, so nested equipment
		// does not add its materials to this slot's list.
		List<Renderer> allren=new List<Renderer>();
		foreach(int key in relatedequips.Keys)
		{
			if(relatedequips[key]==index)
			{
				Renderer[] tempren=equips[key].GetComponentsInChildren<Renderer>();
				if(tempren!=null)
				{
					for(int i=0;i<tempren.Length;i++)
					{
						allren.Add(tempren[i]);
					}
				}
			}
		}
		for(int i=0;i<renderers.Length;i++)
		{
			if(!allren.Contains(renderers[i]))
			{
				for(int j=0;j<renderers[i].materials.Length;j++)
				{
					list.Add(renderers[i].materials[j]);
				}
			}
		}
		// Materials of the supply slots are appended after the slot's own.
		for(int i=0;i<supply.Length;i++)
		{
			Renderer[] tempren=equips[supply[i]].GetComponentsInChildren<Renderer>();
			for(int j=0;j<tempren.Length;j++)
			{
				for(int k=0;k<tempren[j].materials.Length;k++)
				{
					list.Add(tempren[j].materials[k]);
				}
			}
		}
		return list.ToArray();
	}

	public bool isModelChange(int index,string path)
	{
		// A new path counts as a change, including the markers "remove!" and "error!".
		return paths[index]!=path;
	}
	
	public bool isLoading()
	{
		// True while any bundle load in either coroutine is in progress.
		return loadings.Count>0;
	}
}
