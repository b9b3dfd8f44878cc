/*
 * Shows a horizontal list of shops from which the user picks one and confirms. Init stores the
 * confirm callback and rebuilds the list by cloning a hidden template item for each shop.
 * Selecting an item stores its shop and enables the confirm button, and confirming passes that
 * shop to the callback.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using ZalreRen;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Tween = DG.Tweening.Tween;

public class SellevelLoginView : UIBase
{
	
	public ScrollRect scrollRect;
	public SellevelShopItem shopItem;
	public Button btnConfirm;
	public List<SellevelShopItem> shopItems = new List<SellevelShopItem>();
	public Sellevel.Shop currSelectShop = null;
	
	private Action<Sellevel.Shop> Act_ChangeShop;

	public void Awake()
	{
		// The template stays hidden, and confirm stays disabled until an item is selected.
		shopItem.gameObject.SetActive(false);
		btnConfirm.onClick.AddListener(Confirm);
		btnConfirm.interactable = false;
	}

	void Confirm()
	{
		if (currSelectShop != null)
		{
			Act_ChangeShop?.Invoke(currSelectShop);
		}
	}

	public void Init(List<Sellevel.Shop> _shops, Action<Sellevel.Shop> CallBack)
	{
		Act_ChangeShop = CallBack;
		InitList(_shops);
	}
	
	/// <summary>
	/// 初始化列表
	/// </summary>
	void InitList(List<Sellevel.Shop> shops)
	{
		// Earlier clones are destroyed first, so repeated Init calls replace the list rather than
		// extend it.
		ZalreRen.UITools.DestroyList(ref shopItems);
		foreach (Sellevel.Shop shop in shops)
		{
			SellevelShopItem item = GameObject.Instantiate(shopItem.gameObject, shopItem.transform.parent).GetComponent<SellevelShopItem>();
			item.Init(shop,(Sellevel.Shop select) =>
			{
				currSelectShop = select;
				btnConfirm.interactable = true;
			});
			item.gameObject.SetActive(true);
			shopItems.Add(item);
		}
		// Scrolls back to the leftmost item after rebuilding.
		scrollRect.horizontalNormalizedPosition = 0;
	}

	public override void OnOpen()
	{
		
	}
}
