// Stand-in for Unity's UnityEngine.Time (the engine can't run here): frames of EngineLoop.FrameTime of game time.
using System;

namespace UnityEngine
{
    public static class Time
    {
        static float scale = 1f;
        internal static bool inFixedUpdate;

        public static float timeScale { get => scale; set => scale = Math.Max(0f, value); }
        /// <summary>
        /// Every frame here lasts the same EngineLoop.FrameTime, so deltaTime changes only with
        /// timeScale; in Unity it follows the real frame time.
        /// </summary>
        public static float deltaTime => inFixedUpdate ? fixedDeltaTime : EngineLoop.FrameTime * scale;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float time { get; internal set; }
        public static int frameCount { get; internal set; }

        internal static void Reset()
        {
            scale = 1f; fixedDeltaTime = 0.02f; time = 0f; frameCount = 0; inFixedUpdate = false;
        }
    }
}
