/*
 * Tests the shop: pages of element versions, buying with stars, the store's refusal of buy-all,
 * and products already owned at launch. Alphas reads each ObjectShopElement image's alpha in
 * engine object order; 1 marks an unlocked version and 0.3 a locked, dimmed one.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

public class ShopTests
{
    private static float[] Alphas() =>
        Engine.Objects.Select(o => o.GetComponent<ObjectShopElement>()).Where(e => e != null).Select(e => e.ElementImage.color.a).ToArray();

    [Fact]
    public void PagesShowUnlockedVersionsByNameAndLockedOnesDimmedWithAPrice()
    {
        GameSession session = GameSession.Start();
        string screen = session.Do("click nextLangBtn\nclick shopBtn\nscreen");
        Assert.Contains("text shopTitle: \"Tienda\"", screen);
        Assert.Contains("text starCount: \"x0\"", screen);
        // Five names show for unlocked versions and four prices of 20 for locked ones, nine
        // elements alternating between opaque and dimmed.
        Assert.Equal(new[] { "perro", "bicicleta", "manzana", "pelota", "coche" }, Regex.Matches(screen, "itemName: \"(\\w+)\"").Cast<Match>().Select(m => m.Groups[1].Value));
        Assert.Equal(4, Regex.Matches(screen, "text price: \"20\"").Count);
        Assert.Equal(new[] { 1, 0.3f, 1, 0.3f, 1, 0.3f, 1, 0.3f, 1 }, Alphas());
        Assert.Contains("buttons: backBtn, buyAllBtn, nextPageBtn,", screen);

        // Page two holds seven elements. A wide resize regrids the shop so a next page appears as
        // well.
        screen = session.Do("click nextPageBtn\nscreen");
        Assert.Equal(7, Alphas().Length);
        Assert.Contains("buttons: backBtn, buyAllBtn, prevPageBtn,", screen);
        Assert.Contains("buttons: backBtn, buyAllBtn, prevPageBtn, nextPageBtn", session.Do("resize 2400 800\nscreen"));
        session.Do("resize 1080 1920");
        // Board select still opens on board 1 after the shop's paging.
        session.Do("click backBtn\nclick easyBtn");
        Assert.Contains("text boardNum: \"1\"", session.Screen());
    }

    [Fact]
    public void BuyingWithStarsAsksThenUnlocksTheVersionForGood()
    {
        GameSession session = GameSession.Start();
        // With zero stars the buy is refused with a toast, and no dialog opens.
        string screen = session.Do("click shopBtn\nclick buyBtn\nscreen");
        Assert.Contains("toast: \"You don't have enough stars!\"", screen);
        Assert.DoesNotContain("dialog:", screen);

        // With 45 stars the buy asks first, and No closes the dialog. Yes charges 20, so 45 − 20 =
        // 25, and the second element turns opaque.
        GameSession.Game.prefsManager.setNewStarCount(45);
        Assert.Contains("dialog: \"Buy Object\"", session.Do("click buyBtn\nscreen"));
        Assert.DoesNotContain("dialog:", session.Do("click dialogNoBtn\nscreen"));
        Assert.Contains("dialogYesBtn \"YES\", dialogNoBtn \"NO\"", session.Do("click buyBtn\nscreen"));
        screen = session.Do("click dialogYesBtn\nscreen");
        Assert.Contains("text starCount: \"x25\"", screen);
        Assert.Equal(new[] { 1f, 1, 1, 0.3f }, Alphas().Take(4));
        Assert.Contains(UnityEngine.Analytics.Analytics.events, e => e == "BUY_NEW_OBJECT_WITH_STARS Element=1v1");

        // buyBtn#4 on page two charges another 20, so 25 − 20 = 5. A restart on the same folder
        // keeps version 1 of element 1 and the five stars, and a tree shows on board 2.
        session.Do("click nextPageBtn\nclick buyBtn#4\nclick dialogYesBtn\nkey escape");
        Assert.Equal("screenMenu", GameSession.Scene);
        GameSession restarted = GameSession.Start(session.SaveFolder);
        Assert.True(GameSession.Game.elementManager.isAvailableVersion(1, 1));
        Assert.Equal(5, GameSession.Game.starManager.getCountOfStars());
        string match = restarted.Do("click easyBtn\nclick 2\nclick dialogOkBtn\nwait 0.5\nscreen");
        Assert.Contains(GameSession.Objects(match), o => o.Name == "a tree");
    }

    [Fact]
    public void BuyAllGoesToTheStoreWhichAnswersUnpaidAndEscapeClosesADialogFirst()
    {
        GameSession session = GameSession.Start();
        // The store refuses buy-all as unpaid: buyAllBtn and the four buy buttons remain, and
        // element 8, version 0 stays locked.
        string screen = session.Do("click shopBtn\nclick buyAllBtn\nscreen");
        Assert.Contains("buyAllBtn", screen);
        Assert.Equal(4, Regex.Matches(screen, "buyBtn(,|\n)").Count);
        Assert.Contains(Debug.messages, m => m == "[store] purchase of object_show_all_elements_v1 refused: not paid");
        Assert.False(GameSession.Game.elementManager.isAvailableVersion(8, 0));

        GameSession.Game.prefsManager.setNewStarCount(20);
        // With 20 stars a buy opens its dialog; the first escape closes only the dialog, and the
        // second leaves the shop.
        session.Do("click buyBtn\nkey escape");
        Assert.Equal("screenShop", GameSession.Scene);
        session.Do("key escape");
        Assert.Equal("screenMenu", GameSession.Scene);
    }

    [Fact]
    public void OwnedProductsRemoveTheAdsAndShowEveryElement()
    {
        // Both products are marked owned before launch, so there is no remove-ads button, no buy
        // buttons, every version is available and no banner shows.
        GameSession session = GameSession.Start(before: () =>
        {
            TestStore.MarkOwned(ObjectIapPurchasableItemType.object_remove_ads_v1.name);
            TestStore.MarkOwned(ObjectIapPurchasableItemType.object_show_all_elements_v1.name);
        });
        Assert.DoesNotContain("removeAdsBtn", session.Screen());
        string screen = session.Do("click shopBtn\nscreen");
        Assert.DoesNotContain("buyAllBtn", screen);
        Assert.DoesNotContain("buyBtn", screen);
        Assert.True(GameSession.Game.elementManager.isAvailableVersion(8, 1));

        screen = session.Do("click backBtn\nclick easyBtn\nclick 2\nclick dialogOkBtn\nwait 2\nscreen");
        Assert.Contains("banner: none", screen);
        Assert.Contains(GameSession.Objects(screen), o => o.Name == "a tree");
    }
}
