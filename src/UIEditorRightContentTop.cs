/*
 * Chooses which top panel of the editor's right content area is visible from the tab type of the
 * current control held by the supplied EditorControlMng. A search tab shows and initialises the
 * search panel. The listed house, spell-plate and AI tabs show and initialise the general panel.
 * Any other tab hides all three panels and deactivates this object. Search clicks are forwarded
 * outward through ActionClickSearch.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using Action = System.Action;

public class UIEditorRightContentTop : MonoBehaviour
{
	public Action ActionClickSearch;
	[SerializeField] UIEditorRightContentTopSearch search;//搜索
	[SerializeField] UIEditorRightContentTopGeneral general;//通用
	[SerializeField] UIEditorRightContentTopYunKu yunku;//云库

	private EditorControlMng con;

	private void Awake ()
	{
		InitEvent ();
	}
	private void OnDestroy ()
	{
		ActionClickSearch = null;
	}
	void InitEvent ()
	{
		// The lambda reads ActionClickSearch when the click happens, so handlers assigned after
		// Awake are still reached.
		search.ActionClickSearch = () => {
			ActionClickSearch?.Invoke ();
		};
	}

	public void InitUI (EditorControlMng con)
	{
		this.con = con;
		InitUI ();
	}
	void InitUI ()
	{
		InitUITop ();
	}


	void InitUITop ()
	{
		// With no manager or current control, the panels and this object keep whatever visibility
		// they already had.
		if (con==null || con.curent_control==null)
		{
			return;
		}
		EditorTabType tabType = con.curent_control.tab_type;
		if (tabType == EditorTabType.e_search)
		{
			search.Show ();
			general.Hide ();
			yunku.Hide ();
			
			search.InitUI (con);

            base.gameObject.SetActive(true);
        }
		else if(tabType == EditorTabType.e_house_2d_wall || tabType == EditorTabType.e_house_2d_door || tabType == EditorTabType.e_house_2d_window || tabType == EditorTabType.e_house_2d_goujian || tabType == EditorTabType.e_house_2d_light || tabType== EditorTabType.e_spell_plate_cut || tabType==EditorTabType.e_spell_plate_polygon || tabType==EditorTabType.e_AI)
		{
			search.Hide ();
			general.Show ();
			yunku.Hide ();
			general.InitUI (con);
			base.gameObject.SetActive(true);
        }
		else
        {
			search.Hide ();
			general.Hide ();
			yunku.Hide ();
			base.gameObject.SetActive(false);
		}
	}

    
}
