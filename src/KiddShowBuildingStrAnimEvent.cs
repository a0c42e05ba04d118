/*
 * Writes AllBuildingStr into BuildingText when ShowBuildingStr runs, and clears the text when this
 * component is disabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class KiddShowBuildingStrAnimEvent : MonoBehaviour {
    public Text BuildingText;
    public string AllBuildingStr = string.Empty;

    private void ShowBuildingStr(string str) {
        if (BuildingText != null) {
            BuildingText.text = AllBuildingStr;
        }
    }

    private void OnDisable() {
        if (BuildingText != null) {
            BuildingText.text = string.Empty;
        }
    }
}
