using UnityEngine;
using System.Collections.Generic;
using System.Reflection;

public class PanelCurrent : MonoBehaviour {
	public bool removeOldPanel = true;
	/// <summary>
	/// Shared across all instances; holds the panels currently open.
	/// </summary>
	static List<GameObject> panelList = new List<GameObject>();
	[Obfuscation(Exclude=true)]
	public static bool hasCurrentPanel{
		get{
			return panelList.Count>0;
		}
	}

	void OnEnable(){
		// Re-enabling a panel already in the list leaves the list unchanged.
		if (panelList.Contains (gameObject)) {
			return;
		}
		if (removeOldPanel && panelList.Count > 0) {
			// Deactivating an old panel fires its OnDisable, which removes it from the list, so a
			// copy is walked.
			foreach(GameObject go in panelList.ToArray()){
				NGUITools.SetActive(go,false);
			}
			panelList.Clear();
		}
		panelList.Add(gameObject);
	}
	void OnDisable(){
		panelList.Remove (gameObject);
	}
}
