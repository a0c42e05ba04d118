/*
 * Routes UI item events to menu toggling and to the background-picture action. Each picture call
 * looks up ESSetBGPictureAction lazily if it isn't assigned and skips the call if none is found.
 * Every call passes the same path and UploadImageBMG.
 */
using UnityEngine;
using UnityEngine.UI;

public class CustomizeBG : MonoBehaviour {

	public GameObject menu;
	public ESSetBGPictureAction ESSetBGPictureAction;
	public AvatarMenuController AvatarMenuController;

	public Image UploadImageBMG;
	public string path = "image.png";
 
	void OnEnable(){
		if(ESSetBGPictureAction == null)
			ESSetBGPictureAction = FindObjectOfType<ESSetBGPictureAction>();
		if(AvatarMenuController == null)
			AvatarMenuController = FindObjectOfType<AvatarMenuController>();
	}

	public void CloseButton(){

		// The board is set from the menu's state before the menu is toggled, so after the toggle
		// the board matches the menu's new state.
		AvatarMenuController.adjustBoard.SetActive(!menu.activeSelf);
		menu.SetActive(!menu.activeSelf);
		AvatarMenuController.adjustMenu.SetActive(false);
		AvatarMenuController.colorMenu.SetActive(false);		
	}


	public void CloseMenu(){
		AvatarMenuController.adjustBoard.SetActive(false);
		menu.SetActive(false);
	}


	public void SetBG(){

		if(ESSetBGPictureAction == null)
			ESSetBGPictureAction = FindObjectOfType<ESSetBGPictureAction>();
		if(ESSetBGPictureAction != null){
			ESSetBGPictureAction.UpdateBMGResource(path, UploadImageBMG);
		}
	}
	public void SelectAlubmAction(){
		if(ESSetBGPictureAction == null)
			ESSetBGPictureAction = FindObjectOfType<ESSetBGPictureAction>();
		if(ESSetBGPictureAction != null){
			ESSetBGPictureAction.SelectAlubmAction(path, UploadImageBMG);
		}
	}
	public void ReLoadImageBMGUIRes(){
		if(ESSetBGPictureAction == null)
			ESSetBGPictureAction = FindObjectOfType<ESSetBGPictureAction>();
		if(ESSetBGPictureAction != null){
			ESSetBGPictureAction.ReLoadImageBMGUIRes(path, UploadImageBMG);
		}
	}

	/// <summary>
	/// Any type other than the four listed is ignored.
	/// </summary>
	public void ItemEvent(string type){

		switch(type){
			case "Load": 
				SetBG();
				break;
			case "Click": 
				CloseButton();
				break;
			case "Deconstruction":
				CloseMenu();
				// Unlike the other picture calls, this one uses the field without the lazy lookup,
				// so the field must already be set.
				ESSetBGPictureAction.UndoBMGResource();
				break;
			case "Exit":
				CloseMenu();
				break;
		}
	}
 

}
