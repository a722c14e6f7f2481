// Stand-in for MonoMod's generated On.* hooks: each hooked method of the stand-in game runs through the hooks added
// to its event, the newest outermost, with the game's own body as the innermost orig.
using System;

namespace On
{
    internal static class Hooks
    {
        internal static T Chain<T>(Delegate hooks, T body, Func<Delegate, T, T> wrap)
        {
            foreach (Delegate hook in hooks?.GetInvocationList() ?? [])
                body = wrap(hook, body);
            return body;
        }
    }

    public static class StaticWorld
    {
        public delegate void orig_InitStaticWorld();
        public delegate void hook_InitStaticWorld(orig_InitStaticWorld orig);
        public static event hook_InitStaticWorld InitStaticWorld;
        internal static void Run(orig_InitStaticWorld body) =>
            Hooks.Chain(InitStaticWorld, body, (h, o) => () => ((hook_InitStaticWorld)h)(o))();
    }

    public static class PhysicalObject
    {
        public delegate void orig_Update(global::PhysicalObject self, bool eu);
        public delegate void hook_Update(orig_Update orig, global::PhysicalObject self, bool eu);
        public static event hook_Update Update;
        internal static void Run(global::PhysicalObject self, bool eu, orig_Update body) =>
            Hooks.Chain(Update, body, (h, o) => (s, e) => ((hook_Update)h)(o, s, e))(self, eu);
    }

    public static class Spear
    {
        public delegate void orig_RecreateSticksFromAbstract(global::Spear self);
        public delegate void hook_RecreateSticksFromAbstract(orig_RecreateSticksFromAbstract orig, global::Spear self);
        public static event hook_RecreateSticksFromAbstract RecreateSticksFromAbstract;
        internal static void Run(global::Spear self, orig_RecreateSticksFromAbstract body) =>
            Hooks.Chain(RecreateSticksFromAbstract, body, (h, o) => s => ((hook_RecreateSticksFromAbstract)h)(o, s))(self);
    }

    public static class Lizard
    {
        public delegate float orig_ActAnimation(global::Lizard self);
        public delegate float hook_ActAnimation(orig_ActAnimation orig, global::Lizard self);
        public static event hook_ActAnimation ActAnimation;
        internal static float Run(global::Lizard self, orig_ActAnimation body) =>
            Hooks.Chain(ActAnimation, body, (h, o) => s => ((hook_ActAnimation)h)(o, s))(self);
    }

    public static class LizardAI
    {
        public static class LizardSpitTracker
        {
            public delegate void orig_ctor(global::LizardAI.LizardSpitTracker self, global::ArtificialIntelligence AI);
            public delegate void hook_ctor(orig_ctor orig, global::LizardAI.LizardSpitTracker self, global::ArtificialIntelligence AI);
            public static event hook_ctor ctor;
            internal static void RunCtor(global::LizardAI.LizardSpitTracker self, global::ArtificialIntelligence AI, orig_ctor body) =>
                Hooks.Chain(ctor, body, (h, o) => (s, ai) => ((hook_ctor)h)(o, s, ai))(self, AI);

            public delegate void orig_Update(global::LizardAI.LizardSpitTracker self);
            public delegate void hook_Update(orig_Update orig, global::LizardAI.LizardSpitTracker self);
            public static event hook_Update Update;
            internal static void Run(global::LizardAI.LizardSpitTracker self, orig_Update body) =>
                Hooks.Chain(Update, body, (h, o) => s => ((hook_Update)h)(o, s))(self);
        }
    }
}
