using UnityEngine;

/// <summary>
/// Forces one Update on the NGUI panel and its children when the scene starts so the interface is
/// refreshed at once.
/// </summary>
public class RefreshUI : MonoBehaviour {

	public GameObject NGUIPanel;
	// Use this for initialization
	void Start () {
		
		UIPanel panel = NGUIPanel.GetComponent<UIPanel>();
		if (panel != null)
		{
			//if we have a panel
			panel.BroadcastMessage("Update", SendMessageOptions.DontRequireReceiver);
		}
	}//end Start
}//end RefreshUI() class
