/*
 * Keeps a single NGUI panel visible at a time: each public method hides all four panels and then
 * shows its own. Other code reaches it through ins, which is set in Awake.
 */
using UnityEngine;

public class cPanel : MonoBehaviour 
{
	public static cPanel ins;
	
	public UIPanel panelMissionCompelte;
	public UIPanel panelMissionFailed;
	public UIPanel panelMain;
	public UIPanel panelRace;
	
	void Awake()
	{
		ins = this;
	}

	// Use this for initialization
	void Start() 
	{
	
	}
	
	/// <summary>
	/// Hides every panel, leaving OnlyActive to bring back the one it needs.
	/// </summary>
	void HideAll()
	{
		NGUITools.SetActive(panelMissionCompelte.gameObject, false);
		NGUITools.SetActive(panelMissionFailed.gameObject, false);
		NGUITools.SetActive(panelMain.gameObject, false);
		NGUITools.SetActive(panelRace.gameObject, false);
	}
	
	public void MissionCompelte()
	{
		OnlyActive(panelMissionCompelte);
	}
	
	public void MissionFailed()
	{
		OnlyActive(panelMissionFailed);
	}

	public void MenuMain()
	{
		OnlyActive(panelMain);
	}
	
	public void MenuRace()
	{
		OnlyActive(panelRace);
	}
	
	private void OnlyActive(UIPanel p)
	{
		HideAll();
		NGUITools.SetActive(p.gameObject, true);
	}
}
