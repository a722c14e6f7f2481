/*
 * Drives the Lizard Customizer options page with the plug-in's SpitTypesAddOn. It checks the
 * Abilities tab layout, the defaults given to new data keys, the draggers' colours, and saving and
 * loading as the selected breed changes. Each test builds and initializes a fresh page, which runs
 * every add-on's InitializeAfterOthers and LoadToConfig again. DataManager's breed data is static
 * and carries over between tests.
 */
using System.Linq;
using LizardCustomizer;
using Menu;
using Menu.Remix.MixedUI;
using Menu.Remix.MixedUI.ValueTypes;
using Xunit;

namespace MoreSpitTypes.Tests;

public class OptionsTests
{
    private readonly LizardCustomizerOI options = new();
    private readonly SpitTypesAddOn page;

    public OptionsTests()
    {
        Host.Start();
        options.Initialize();
        // Single fails if the add-on was registered more than once.
        page = LizardCustomizer.LizardCustomizer.addOns.OfType<SpitTypesAddOn>().Single();
    }

    private static LizardData Data(string breed) => DataManager.configged[DataManager.IndexOfString(breed)];
    /// <summary>
    /// IndexOfExtra adds a key it hasn't seen to extraKeys and gives every breed a value by passing
    /// the key through each add-on's SetDefaults in turn. A key no add-on claims therefore keeps
    /// its own name as its value.
    /// </summary>
    private static int Key(string breed, string key) => DataManager.IndexOfExtra(DataManager.IndexOfString(breed), key);
    private static string Extra(string breed, string key) => Data(breed).extraData[Key(breed, key)];

    [Fact]
    public void SpitPageReplacesTheSpitCheckBoxOnTheAbilitiesTab()
    {
        // The spit page's items follow the five the page adds itself. The Spit label and check box
        // are moved, and the Tongue label and box go down by 65, from 330 and 300 to 265 and 235.
        // Camouflage stays, and four draggers with their labels and the combo box come after.
        Assert.Equal(new[]
        {
            "-----------------Spit----------------- (4, 400)", "OpCheckBox (0, 2000)", "Tongue (10, 265)", "OpCheckBox (10, 235)", "Camouflage (250, 330)",
            "OpHackedDragger (17, 310)", "Delay (15, 330)", "OpHackedDragger (67, 310)", "Force (64, 330)",
            "OpHackedDragger (117, 310)", "Linger (113, 330)", "OpHackedDragger (167, 310)", "Capacity (155, 330)", "OpComboBox (10, 350)",
        }, options.Tabs[options.AbilitiesTab].items.Select(item => $"{(item as OpLabel)?.text ?? item.GetType().Name} {item.pos}"));
        Assert.True(options.spit.greyedOut);
    }

    [Fact]
    public void NewKeysTakeTheSpitPageDefaults()
    {
        // Emptying the keys makes each Extra call below add its key anew, and defaults are taken
        // at that moment, so the spit flags must be set first. RedLizard spits and gets Spit;
        // GreenLizard gets None.
        DataManager.extraKeys.Clear();
        foreach (LizardData liz in DataManager.configged) liz.extraData.Clear();
        Data("RedLizard").spit = true;
        Data("GreenLizard").spit = false;

        string[] keys = { "SpitType", "SpitSpeed", "SpitLifeTime", "SpitForce", "SpitCapacity", "OtherKey" };
        Assert.Equal(new[] { "Spit", "12", "0", "40", "0", "OtherKey" }, keys.Select(key => Extra("RedLizard", key)));
        Assert.Equal("None", Extra("GreenLizard", "SpitType"));
    }

    [Fact]
    public void LingerAndCapacityAreDarkGreyAtZero()
    {
        page.spitLifeTime.SetValueInt(0);
        page.spitCapacity.SetValueInt(3);
        // The colours are expected to change in the add-ons' Update, which options.Update calls.
        options.Update();

        Assert.Equal(new[] { MenuColorEffect.rgbDarkGrey, MenuColorEffect.rgbDarkGrey }, new[] { page.spitLifeTime.colorEdge, page.spitLifeTime.colorText });
        Assert.Equal(new[] { MenuColorEffect.rgbMediumGrey, MenuColorEffect.rgbMediumGrey }, new[] { page.spitCapacity.colorEdge, page.spitCapacity.colorText });
    }

    [Fact]
    public void SelectingAnotherLizardSavesThePageAndSpitIsOnUnlessNone()
    {
        options.SelectLizard("BlueLizard");
        page.spitType.value = "Spear";
        page.spitSpeed.SetValueInt(5);
        page.spitForce.SetValueInt(30);
        page.spitLifeTime.SetValueInt(2);
        page.spitCapacity.SetValueInt(3);
        // SelectLizard saves the page to the breed selected before, so these edits land on
        // BlueLizard. Any type but None is expected to turn its spit flag on.
        options.SelectLizard("GreenLizard");

        Assert.True(Data("BlueLizard").spit);
        Assert.Equal(new[] { "Spear", "5", "2", "30", "3" },
            new[] { "SpitType", "SpitSpeed", "SpitLifeTime", "SpitForce", "SpitCapacity" }.Select(key => Extra("BlueLizard", key)));

        options.SelectLizard("BlueLizard");
        page.spitType.value = "None";
        options.SelectLizard("GreenLizard");
        Assert.False(Data("BlueLizard").spit);
        Assert.Equal("None", Extra("BlueLizard", "SpitType"));
    }

    [Theory]
    [InlineData("")]
    [InlineData("None")]
    public void SpittingLizardWithoutASpitTypeLoadsAsSpitAndEmptyNumbersAsDefaults(string spitType)
    {
        // The finally block puts WhiteLizard's flag back, since breed data outlives the test.
        Data("WhiteLizard").spit = true;
        Data("WhiteLizard").extraData[Key("WhiteLizard", "SpitType")] = spitType;
        // Empty numbers are expected to load as the defaults 12, 0, 40 and 0. A breed that doesn't
        // spit keeps its type as stored.
        foreach (string key in new[] { "SpitSpeed", "SpitLifeTime", "SpitForce", "SpitCapacity" }) Data("WhiteLizard").extraData[Key("WhiteLizard", key)] = "";
        Data("BlueLizard").spit = false;
        Data("BlueLizard").extraData[Key("BlueLizard", "SpitType")] = spitType;
        try
        {
            options.SelectLizard("WhiteLizard");
            Assert.Equal("Spit", page.spitType.value);
            Assert.Equal(new[] { 12, 0, 40, 0 }, new[] { page.spitSpeed, page.spitLifeTime, page.spitForce, page.spitCapacity }.Select(dragger => dragger.GetValueInt()));

            options.SelectLizard("BlueLizard");
            Assert.Equal(spitType, page.spitType.value);
        }
        finally { Data("WhiteLizard").spit = false; }
    }
}
