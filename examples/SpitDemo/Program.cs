// The start: plays the hosts' part around the plug-in and no more.
// Usage: SpitDemo [breed] [spit type] [Delay] [Force] [Linger] [Capacity]; each left out keeps its default.
using System;
using System.Linq;
using LizardCustomizer;
using Menu.Remix.MixedUI;
using Menu.Remix.MixedUI.ValueTypes;

string breed = args.Length > 0 ? args[0] : "RedLizard";

// The game runs with More Slugcats on.
ModManager.MSC = true;
// BepInEx creates the plug-in and Unity calls its Awake.
new MoreSpitTypes.MoreSpitTypes().Awake();
// The game starts its world.
StaticWorld.InitStaticWorld();
Console.WriteLine("Spit types: " + string.Join(", ", MoreSpitTypes.MoreSpitTypes.spitTypeList.Select(item => item.name)));

// Lizard Customizer opens its options; the player selects the breed and sets its spit page.
var options = new LizardCustomizerOI();
options.Initialize();
options.SelectLizard(breed);
var page = LizardCustomizer.LizardCustomizer.addOns.OfType<MoreSpitTypes.SpitTypesAddOn>().Single();
if (args.Length > 1) page.spitType.value = args[1];
OpHackedDragger[] draggers = { page.spitSpeed, page.spitForce, page.spitLifeTime, page.spitCapacity };
for (int i = 2; i < args.Length && i < 6; i++) draggers[i - 2].SetValueInt(int.Parse(args[i]));
options.Update();
// Another breed and back: Lizard Customizer saves the page, then loads it.
options.SelectLizard(DataManager.configged.First(liz => liz.name != breed).name);
options.SelectLizard(breed);

Console.WriteLine("Abilities tab:");
foreach (UIelement item in options.Tabs[options.AbilitiesTab].items)
    Console.WriteLine($"  {(item as OpLabel)?.text ?? item.GetType().Name}{(item is UIconfig config ? " = " + config.value : "")} at {item.pos}");
LizardData data = DataManager.configged[DataManager.IndexOfString(breed)];
Console.WriteLine($"{breed}: spit {(data.spit ? "on" : "off")}, " + string.Join(", ", DataManager.extraKeys.Zip(data.extraData, (key, value) => $"{key} {value}")));
