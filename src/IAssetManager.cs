using UnityEngine;
using System.Collections.Generic;

public class IAssetManager
{

	/// <summary>  
	/// 实例化资源  
	/// </summary>  
	/// <param name="name">Name.</param>  
	protected List<string> lstRefAsset = new List<string>();
	/// <summary>
	/// The base version does nothing; subclasses record references in lstRefAsset.
	/// </summary>
	public virtual void RefAsset(string name){
	}

	/// <summary>  
	/// 卸载资源  
	/// </summary>  
	/// <returns><c>true</c>, if asset was unloaded, <c>false</c> otherwise.</returns>  
	public virtual bool UnloadAsset(){
		// The base version reports success without unloading anything.
		return true;
	}
}
