/*
 * Builds the example debug menu and checks that a shown page becomes buttons and texts with its
 * labels and colours, that a later page replaces the earlier one, and that the XP page's buttons
 * add XP and post inventory transactions.
 */
using System.Collections.Generic;
using System.Linq;
using Core.XP;
using Kanga;
using Kanga.Market;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class DebugMenuTests : SceneTest
{
    /// <summary>
    /// A page with no functions and one styled text, so showing it after the XP page must leave no
    /// buttons and one text carrying every setting of its config.
    /// </summary>
    private class HelpPage : EllavioDebugPage
    {
        protected override void AddFunctionButtonsToList()
        {
        }

        protected override void AddTextStringsToList()
        {
            m_debugTexts.Add(new EllavioDebugMenu.DebugTextConfig { m_textString = "Help", m_colour = Color.red, m_fontSize = 30, m_alignment = TextAnchor.UpperRight });
        }
    }

    private static string[] Labels(EllavioDebugMenu menu)
    {
        // Button order is the menu's depth-first child order, which the label and colour asserts
        // rely on.
        return menu.GetComponentsInChildren<Button>().Select(button => button.GetComponentInChildren<Text>().text).ToArray();
    }

    [Fact]
    public void MenuShowsThePagesButtonsAndTexts()
    {
        EllavioDebugMenu menu = ExampleScene.BuildDebugMenu();
        menu.ShowPage(new GameObject("XPDebugPage").AddComponent<XPDebugPage>());
        Assert.Equal(new[] { "Unlock All Items", "Give 100 XP" }, Labels(menu));
        Button[] buttons = menu.GetComponentsInChildren<Button>();
        Assert.Equal(new[] { Color.red, Color.green }, buttons.Select(button => button.GetComponent<Image>().color));
        Assert.All(buttons, button => Assert.Equal(Color.black, button.GetComponentInChildren<Text>().color));

        menu.ShowPage(new GameObject("HelpPage").AddComponent<HelpPage>());
        Assert.Empty(Labels(menu));
        Text help = menu.GetComponentsInChildren<EllavioDebugText>().Single().GetComponent<Text>();
        Assert.Equal(("Help", Color.red, 30, TextAnchor.UpperRight), (help.text, help.color, help.fontSize, help.alignment));
    }

    [Fact]
    public void XPPageClicksGiveXPAndSendOneTransactionPerItemFound()
    {
        EllavioDebugMenu menu = ExampleScene.BuildDebugMenu();
        ExampleScene.BuildInventory(new[] { "car_red", "car_blue", "car_gold" }, new[] { "car_red", "car_gold" });
        menu.ShowPage(new GameObject("XPDebugPage").AddComponent<XPDebugPage>());
        Button[] buttons = menu.GetComponentsInChildren<Button>();

        // Clicks add up: two presses at 100 XP each give 200.
        buttons[1].onClick.Invoke();
        buttons[1].onClick.Invoke();
        Assert.Equal(200, XPManager.Instance.GetXP());

        buttons[0].onClick.Invoke();
        // Only the two items named in the second list get a transaction, each of 1 with the CODE_
        // prefix on its code, in that list's order.
        Assert.Equal(new[] { new KeyValuePair<string, int>("CODE_car_red", 1), new KeyValuePair<string, int>("CODE_car_gold", 1) }, MutationHistoryManager.Instance.history);
        Assert.All(InventoryItemManager.Instance.items, item => Assert.Equal(1, item.quantity));
    }
}
