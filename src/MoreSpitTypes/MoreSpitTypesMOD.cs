/*
 * Adds spit settings to the lizard customizer's Abilities tab. On initialization the add-on
 * relabels the existing Spit heading and moves lower left-column items down to make room. It then
 * adds four draggers (delay, force, linger, capacity) and a spit-type combo box, and hides the
 * original spit control. SaveToConfigged writes these widget values as strings into the lizard's
 * extra data and sets its spit flag. LoadToConfig reads them back, and Update dims linger and
 * capacity while they are zero.
 */
using BepInEx;
using System.Security;
using System.Security.Permissions;
using System.Linq;
using UnityEngine;
using LizardCustomizer;
using Menu;
using Menu.Remix.MixedUI;
using Menu.Remix.MixedUI.ValueTypes;

#pragma warning disable CS0618

[module: UnverifiableCode]

[assembly: SecurityPermission(SecurityAction.RequestMinimum, SkipVerification = true)]

namespace MoreSpitTypes
{
    public class SpitTypesAddOn : AddOnLC
    {
        public OpComboBox spitType;
        public OpHackedDragger spitSpeed;
        public OpHackedDragger spitLifeTime;
        public OpHackedDragger spitForce;
        public OpHackedDragger spitCapacity;
        public override void InitializeAfterOthers()
        {
            base.InitializeAfterOthers();
            // Called before the combo box near the end of this method is built from
            // MoreSpitTypes.spitTypeList.
            MoreSpitTypes.SetTypes();
            LizardCustomizerOI LC = LizardCustomizerOI.lizardCustomizerOI;
            ConfigurableInfo noInfo = null;
            // Walks every Abilities item once: the item labelled exactly "Spit" becomes a wide
            // heading. Any other item lower than the spit control (smaller y) with x under 200
            // moves down 65 units. This clears space for the new row, which sits 60 below the spit
            // control with labels 20 above it.
            for (int i = 0; i < LC.Tabs[LC.AbilitiesTab].items.Count; i++)
            {if (LC.Tabs[LC.AbilitiesTab].items.ElementAt(i) is OpLabel && (LC.Tabs[LC.AbilitiesTab].items.ElementAt(i) as OpLabel).text == "Spit")
                { (LC.Tabs[LC.AbilitiesTab].items.ElementAt(i) as OpLabel).text = "-----------------Spit-----------------";
                    // Only x changes, to 4, so the longer heading text stays on its original row.
                    LC.Tabs[LC.AbilitiesTab].items.ElementAt(i).pos = new Vector2(4, LC.Tabs[LC.AbilitiesTab].items.ElementAt(i).GetPos().y);
                }
                else if (LC.Tabs[LC.AbilitiesTab].items.ElementAt(i).pos.y < LC.spit.GetPos().y && LC.Tabs[LC.AbilitiesTab].items.ElementAt(i).pos.x < 200)
                    LC.Tabs[LC.AbilitiesTab].items.ElementAt(i).pos -= new Vector2(0, 65);
            }

            // The dragger row starts 7 right of and 60 below the spit control; each later dragger
            // is 50 further right. Each label sits 20 above its dragger and is shifted left by 2
            // to 12 units, more for longer words such as "Capacity".
            Vector2 vector = LC.spit.GetPos() + new Vector2(7, -60);
            spitSpeed = new OpHackedDragger(LC.config.Bind("", 0, noInfo), vector);
            LC.Tabs[LC.AbilitiesTab].AddItems(spitSpeed, new OpLabel(vector.x - 2, vector.y + 20, "Delay"));

            vector += new Vector2(50, 0);
            spitForce = new OpHackedDragger(LC.config.Bind("", 0, noInfo), vector);
            LC.Tabs[LC.AbilitiesTab].AddItems(spitForce, new OpLabel(vector.x - 3, vector.y + 20, "Force"));

            vector += new Vector2(50, 0);
            spitLifeTime = new OpHackedDragger(LC.config.Bind("", 0, noInfo), vector);
            LC.Tabs[LC.AbilitiesTab].AddItems(spitLifeTime, new OpLabel(vector.x - 4, vector.y + 20, "Linger"));

            vector += new Vector2(50, 0);
            spitCapacity = new OpHackedDragger(LC.config.Bind("", 0, noInfo), vector);
            LC.Tabs[LC.AbilitiesTab].AddItems(spitCapacity, new OpLabel(vector.x - 12, vector.y + 20, "Capacity"));

            // Placed 20 below the old spit control, 200 wide, with the spit types as choices.
            spitType = new OpComboBox(LC.config.Bind("", "spitType", noInfo), LC.spit.GetPos() + new Vector2(0, -20), 200, MoreSpitTypes.spitTypeList);
            LC.Tabs[LC.AbilitiesTab].AddItems(spitType);
            // The original spit control is greyed and moved to y = 2000, out of view. Its flag is
            // now derived from spitType in SaveToConfigged.
            LC.spit.greyedOut = true;
            LC.spit.pos = new Vector2(0, 2000);
        }
        /// <summary>
        /// The value argument is the extra-data key. SpitType defaults from the existing spit flag
        /// ("Spit" or "None"), and the others use the same fallbacks as LoadToConfig (12, 0, 40,
        /// 0). Any other key is returned unchanged.
        /// </summary>
        public override string SetDefaults(int liz, string name, string value)
        {
            if (value == "SpitType") { return DataManager.configged[liz].spit ? "Spit" : "None"; }
            else if (value == "SpitSpeed")
                return "12";
            else if (value == "SpitLifeTime")
                return "0";
            else if (value == "SpitForce")
                return "40";
            else if (value == "SpitCapacity")
                return "0";
            return value;
        }
        public override void Update()
        {
            base.Update();
            //recolor because it doesn't have OnOpenChanged like other opcheckboxes for some reason

            bool noLifeTime = spitLifeTime.GetValueInt() == 0;
            // A linger of 0 draws the dragger in dark grey, otherwise medium grey, and this is
            // rechecked every frame.
            spitLifeTime.colorEdge = noLifeTime ? MenuColorEffect.rgbDarkGrey : MenuColorEffect.rgbMediumGrey;
            spitLifeTime.colorText = noLifeTime ? MenuColorEffect.rgbDarkGrey : MenuColorEffect.rgbMediumGrey;

            bool noCapacity = spitCapacity.GetValueInt() == 0;
            spitCapacity.colorEdge = noCapacity ? MenuColorEffect.rgbDarkGrey : MenuColorEffect.rgbMediumGrey;
            spitCapacity.colorText = noCapacity ? MenuColorEffect.rgbDarkGrey : MenuColorEffect.rgbMediumGrey;

        }
        public override void SaveToConfigged(string type)
        {
            base.SaveToConfigged(type);
            // The lizard name is turned into an index, and each setting's slot in that lizard's
            // extraData is looked up by key.
            int liz = DataManager.IndexOfString(type);

            int typeI      = DataManager.IndexOfExtra(liz, "SpitType");
            int SpitSpeedI = DataManager.IndexOfExtra(liz, "SpitSpeed");
            int lifeTimeI  = DataManager.IndexOfExtra(liz, "SpitLifeTime");
            int forceI     = DataManager.IndexOfExtra(liz, "SpitForce");
            int CapacityI  = DataManager.IndexOfExtra(liz, "SpitCapacity");

            
            // Any type other than "None" counts as having spit.
            DataManager.configged[liz].spit = spitType.value != "None";
            DataManager.configged[liz].extraData[typeI]      = spitType.value;
            DataManager.configged[liz].extraData[SpitSpeedI] = spitSpeed.GetValueInt().ToString();
            DataManager.configged[liz].extraData[lifeTimeI]  = spitLifeTime.GetValueInt().ToString();
            DataManager.configged[liz].extraData[forceI]     = spitForce.GetValueInt().ToString();
            DataManager.configged[liz].extraData[CapacityI]  = spitCapacity.GetValueInt().ToString();
        }
        /// <summary>
        /// Reads the currently selected lizard, the reverse of SaveToConfigged.
        /// </summary>
        public override void LoadToConfig()
        {
            base.LoadToConfig();
            int liz = DataManager.IndexOfString(LizardCustomizerOI.lizardCustomizerOI.selectedLizard.value);

            int typeI = DataManager.IndexOfExtra(liz, "SpitType");
            int speedI = DataManager.IndexOfExtra(liz, "SpitSpeed");
            int lifeTimeI = DataManager.IndexOfExtra(liz, "SpitLifeTime");
            int forceI =   DataManager.IndexOfExtra(liz, "SpitForce");
            int CapacityI = DataManager.IndexOfExtra(liz, "SpitCapacity");

            // A lizard whose spit flag is set but whose type is empty or "None" is given "Spit",
            // so a plain spitter still shows as one in the combo box.
            if ((DataManager.configged[liz].extraData[typeI] == "None" || DataManager.configged[liz].extraData[typeI] == "") && DataManager.configged[liz].spit)
            {
                DataManager.configged[liz].extraData[typeI] = "Spit";
            }

            spitType.value = DataManager.configged[liz].extraData[typeI];
            // Unparsable entries fall back to 12, 0, 40 and 0, matching SetDefaults; for example
            // an empty speed entry gives 12.
            spitSpeed.SetValueInt(MoreSpitTypes.TryParseInt(DataManager.configged[liz].extraData[speedI], 12));
            spitLifeTime.SetValueInt(MoreSpitTypes.TryParseInt(DataManager.configged[liz].extraData[lifeTimeI], 0));
            spitForce.SetValueInt(MoreSpitTypes.TryParseInt(DataManager.configged[liz].extraData[forceI], 40));
            spitCapacity.SetValueInt(MoreSpitTypes.TryParseInt(DataManager.configged[liz].extraData[CapacityI], 0));
        }
    }
}
