/*
 * One selectable shop entry: it shows the shop's name and reports the shop through its callback
 * when its toggle turns on.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class SellevelShopItem : MonoBehaviour
{
	public Toggle togSelect;
	public Sellevel.Shop shop;
	public Text textName;

	public Action<Sellevel.Shop> CallSelect;
	
	public void Awake()
	{
		togSelect.onValueChanged.AddListener( (bool select) =>
		{
			// Only turning the toggle on reports; turning it off is ignored.
			if (select)
			{
				CallSelect?.Invoke(shop);
			}
		} );
	}

	internal void Init(Sellevel.Shop _shop,Action<Sellevel.Shop> _CallSelect = null)
	{
		shop = _shop;
		CallSelect = _CallSelect;
		textName.text = shop.shopName;
	}
}
