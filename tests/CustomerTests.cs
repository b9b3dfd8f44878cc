using System.Collections.Generic;
using System.Linq;
using BelraDor;
using Config;
using UnityEngine;
using Xunit;

// The user's customers, on the customer tab of the assets opened from the home page: those the
// service holds, one opened to the schemes linked to it, and a new one that the service keeps.
public class CustomerTests
{
    // A customer of MainStage's user (the first the service was given) and the user's scene linked
    // to it, under the roots that the assets' scheme tabs list (whole cabinets 84, scenes 408,
    // shapes 502, spliced plates 700).
    static void Fill(DesignService.Server service)
    {
        service.Add("category", new Catalogue(84, "整柜"));
        service.Add("category", new Catalogue(408, "场景", 0, null, new List<Catalogue> { new Catalogue(409, "客厅", 408) }));
        service.Add("category", new Catalogue(502, "造型"));
        service.Add("category", new Catalogue(700, "异形拼板"));
        long customer = service.Add("customer", new { name = "Mr Wang", phone = "13900000000", address = "Garden Road 1", add_time = 1, user_id = 1L });
        service.PutFile("scene.json", new byte[] { (byte)'{', (byte)'}' });
        service.PutFile("scene.png", new Texture2D(16, 16).EncodeToPNG());
        service.Add("component", new { name = "Wang's living room", cid = 409, user_id = 1L, owner = true, update_time = 1, customer_id = customer.ToString(), storage_path = "scene.json", thumbnail = "scene.png" });
    }

    static CustomerShowSchemeCtl OpenTab()
    {
        MainStage.Start(Fill);
        UIMgr.Instance.GetUI("HomePageView").GetComponent<HomePageView>().btnZiChan.onClick.Invoke();
        PlayerLoop.RunFrames(30);
        MyAssetsView assets = Object.FindObjectOfType<MyAssetsView>();
        assets.togCustomers.isOn = true;
        PlayerLoop.RunFrames(30);
        return assets.customerShowSchemeCtl;
    }

    static CustomerSchemeItem[] Shown(CustomerShowSchemeCtl tab) =>
        tab.uiMultiScroller._itemList.Select(i => i.GetComponent<CustomerSchemeItem>()).ToArray();

    [Fact]
    public void TheServicesCustomersAreListedAndOneOpensToItsSchemes()
    {
        // The entry of the schemes with no customer heads the list.
        CustomerSchemeItem[] shown = Shown(OpenTab());
        Assert.Equal("未分类", shown[0].textName.text);
        shown.Single(i => i.textName.text == "Mr Wang").btnFull.onClick.Invoke();
        PlayerLoop.RunFrames(30);
        SchemeView schemes = Object.FindObjectOfType<SchemeView>();
        Assert.Equal("13900000000", schemes.textPhone.text);
        Assert.Equal(new[] { "Wang's living room" }, schemes.uiMultiScroller._itemList.Select(i => i.GetComponent<CatalogComItem>().currBC.name));
    }

    [Fact]
    public void ANewCustomerIsKeptByTheServiceAndListed()
    {
        CustomerShowSchemeCtl tab = OpenTab();
        tab.btnNewCustomer.onClick.Invoke();
        PlayerLoop.RunFrames(5);
        CustomerView form = Object.FindObjectOfType<CustomerView>();
        form.inputName.text = "Ms Li";
        form.inputPhone.text = "13700000000";
        form.inputAddress.text = "River Street 2";
        form.btnConfirm.onClick.Invoke();
        PlayerLoop.RunFrames(30);
        Assert.Contains("Ms Li", Shown(tab).Select(i => i.textName.text));
        List<CustomerInfo> held = null;
        APIRequest.Instance.GetCustomers(list => held = list);
        PlayerLoop.RunFrames(30);
        Assert.Contains(held, c => c.name == "Ms Li" && c.phone == "13700000000" && c.address == "River Street 2" && c.id != "0");
    }
}
