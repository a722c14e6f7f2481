// Stand-in for Rain World's Remix menu (Menu, Menu.Remix.MixedUI): plain option elements that keep their position,
// text and value, and a config holder that binds values. Nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

namespace Menu
{
    public static class MenuColorEffect
    {
        public static readonly Color rgbDarkGrey = new(0.3f, 0.3f, 0.3f), rgbMediumGrey = new(0.6f, 0.6f, 0.6f);
    }
}

namespace Menu.Remix.MixedUI
{
    public class UIelement
    {
        public Vector2 pos;
        public Vector2 GetPos() => pos;
    }

    public class UIconfig : UIelement
    {
        public string value;
        public bool greyedOut;
        public UIconfig(string value, Vector2 pos) { this.value = value; this.pos = pos; }
    }

    public class OpLabel : UIelement
    {
        public string text;
        public OpLabel(float posX, float posY, string text) { pos = new(posX, posY); this.text = text; }
    }

    public class OpCheckBox : UIconfig
    {
        public OpCheckBox(Configurable<bool> config, Vector2 pos) : base(config.value.ToString(), pos) { }
    }

    public class OpComboBox : UIconfig
    {
        public OpComboBox(Configurable<string> config, Vector2 pos, float width, List<ListItem> list) : base(config.value, pos) { }
    }

    public struct ListItem
    {
        public string name;
        public int value;
        public ListItem(string name, int value) { this.name = name; this.value = value; }
    }

    public class OpTab
    {
        public List<UIelement> items = new();
        public void AddItems(params UIelement[] elements) => items.AddRange(elements);
    }

    public class ConfigurableInfo { }

    public class Configurable<T>
    {
        public T value;
    }

    public class ConfigHolder
    {
        /// <summary>
        /// Bind here ignores key and info and keeps no record of the value, where Remix registers
        /// it under the key so it is saved and loaded with the mod's config.
        /// </summary>
        public Configurable<T> Bind<T>(string key, T defaultValue, ConfigurableInfo info) => new() { value = defaultValue };
    }
}

namespace Menu.Remix.MixedUI.ValueTypes
{
    public static class ValueTypeExtensions
    {
        public static int GetValueInt(this UIconfig config) => int.Parse(config.value);
        public static void SetValueInt(this UIconfig config, int value) => config.value = value.ToString();
    }
}
