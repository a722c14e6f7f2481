// Stand-in for Lizard Customizer, the mod this plugs into: its add-on list, its options page with the Abilities tab,
// and DataManager's data for each lizard breed. It calls its add-ons where it would.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Menu.Remix.MixedUI;

namespace LizardCustomizer
{
    public class LizardCustomizer
    {
        public static List<AddOnLC> addOns = new();
    }

    public class AddOnLC
    {
        public virtual void InitializeAfterOthers() { }
        // value is the key on the way in; each add-on gives the default of its own keys.
        public virtual string SetDefaults(int liz, string name, string value) => value;
        public virtual void Update() { }
        public virtual void SaveToConfigged(string type) { }
        public virtual void LoadToConfig() { }
    }

    public class OpHackedDragger : UIconfig
    {
        public Color colorEdge, colorText;
        public OpHackedDragger(Configurable<int> config, Vector2 pos) : base(config.value.ToString(), pos) { }
    }

    public class LizardData
    {
        public string name;
        public bool spit, dontOverride;
        public List<string> extraData = new();
    }

    public static class DataManager
    {
        public static List<string> extraKeys = new();
        // One entry per lizard breed registered in the game; RedLizard spits in the base game.
        public static List<LizardData> configged = ExtEnum<CreatureTemplate.Type>.values.entries
            .Where(name => name.EndsWith("Lizard")).Select(name => new LizardData { name = name, spit = name == "RedLizard" }).ToList();

        public static int IndexOfString(string name) => configged.FindIndex(liz => liz.name == name);

        public static int IndexOfExtra(int liz, string key)
        {
            if (!extraKeys.Contains(key))
            {
                extraKeys.Add(key);
                for (int i = 0; i < configged.Count; i++)
                    configged[i].extraData.Add(LizardCustomizer.addOns.Aggregate(key, (value, addOn) => addOn.SetDefaults(i, configged[i].name, value)));
            }
            return extraKeys.IndexOf(key);
        }
    }

    public class LizardCustomizerOI
    {
        public static LizardCustomizerOI lizardCustomizerOI;
        public OpTab[] Tabs = { new(), new() };
        public int AbilitiesTab = 1;
        public ConfigHolder config = new();
        public OpComboBox selectedLizard;
        public OpCheckBox spit;

        // Builds the tabs, lets the add-ons add theirs, and loads the selected lizard.
        public void Initialize()
        {
            lizardCustomizerOI = this;
            selectedLizard = new OpComboBox(config.Bind("lizard", DataManager.configged[0].name, null), new Vector2(10, 550), 150, null);
            Tabs[0].AddItems(selectedLizard);
            spit = new OpCheckBox(config.Bind("spit", false, null), new Vector2(10, 370));
            Tabs[AbilitiesTab].AddItems(new OpLabel(10, 400, "Spit"), spit, new OpLabel(10, 330, "Tongue"),
                new OpCheckBox(config.Bind("tongue", false, null), new Vector2(10, 300)), new OpLabel(250, 330, "Camouflage"));
            foreach (AddOnLC addOn in LizardCustomizer.addOns) addOn.InitializeAfterOthers();
            foreach (AddOnLC addOn in LizardCustomizer.addOns) addOn.LoadToConfig();
        }

        public void Update()
        {
            foreach (AddOnLC addOn in LizardCustomizer.addOns) addOn.Update();
        }

        public void SelectLizard(string breed)
        {
            string old = selectedLizard.value;
            selectedLizard.value = breed;
            foreach (AddOnLC addOn in LizardCustomizer.addOns) addOn.SaveToConfigged(old);
            foreach (AddOnLC addOn in LizardCustomizer.addOns) addOn.LoadToConfig();
        }
    }
}
