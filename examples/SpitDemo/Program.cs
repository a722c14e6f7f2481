// The start: plays the hosts' part around the plug-in and no more.
using System;
using System.Linq;

// The game runs with More Slugcats on.
ModManager.MSC = true;
// BepInEx creates the plug-in and Unity calls its Awake.
new MoreSpitTypes.MoreSpitTypes().Awake();
// The game starts its world.
StaticWorld.InitStaticWorld();
Console.WriteLine("Spit types: " + string.Join(", ", MoreSpitTypes.MoreSpitTypes.spitTypeList.Select(item => item.name)));
