// Stand-in for the DragonBones runtime's model data (DragonBones): DragonBonesData, ArmatureData,
// AnimationData, SkinData and the reading of a DragonBones "_ske" JSON text, written from the
// game's calls. Only names, clip lengths, play times and frame events are read; nothing is drawn.
using System;
using System.Collections.Generic;
using System.Text.Json;

namespace DragonBones
{
    /// <summary>One loaded model file: the armatures it holds.</summary>
    public class DragonBonesData
    {
        public string name;
        public float frameRate = 24f;
        public readonly List<string> armatureNames = new List<string>();
        public readonly Dictionary<string, ArmatureData> armatures = new Dictionary<string, ArmatureData>();

        public ArmatureData GetArmature(string armatureName)
            => armatureName != null && armatures.TryGetValue(armatureName, out var a) ? a : null;

        /// <summary>
        /// Reads a DragonBones JSON text: {"name", "frameRate", "armature": [{"name", "frameRate",
        /// "animation": [{"name", "duration" (frames), "playTimes" (0 = loop; default 0),
        /// "frame": [{"duration", "events": [{"name"}]} or {"duration", "event": name}]}],
        /// "skin": [{"name"}], "defaultActions": [{"gotoAndPlay": name}]}]}. Null if it is not JSON.
        /// </summary>
        internal static DragonBonesData Parse(string json, string fallbackName)
        {
            if (string.IsNullOrEmpty(json)) return null;
            JsonDocument doc;
            try { doc = JsonDocument.Parse(json, new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip }); }
            catch (JsonException) { return null; }
            using (doc)
            {
                var root = doc.RootElement;
                if (root.ValueKind != JsonValueKind.Object) return null;
                var data = new DragonBonesData { name = Str(root, "name") ?? fallbackName, frameRate = Num(root, "frameRate", 24f) };
                if (root.TryGetProperty("armature", out var arms) && arms.ValueKind == JsonValueKind.Array)
                {
                    foreach (var a in arms.EnumerateArray())
                    {
                        var arm = ParseArmature(a, data);
                        if (arm.name == null || data.armatures.ContainsKey(arm.name)) continue;
                        data.armatures[arm.name] = arm;
                        data.armatureNames.Add(arm.name);
                    }
                }
                return data;
            }
        }

        static ArmatureData ParseArmature(JsonElement a, DragonBonesData parent)
        {
            var arm = new ArmatureData { name = Str(a, "name"), frameRate = Num(a, "frameRate", parent.frameRate) };
            if (a.TryGetProperty("animation", out var anims) && anims.ValueKind == JsonValueKind.Array)
            {
                foreach (var an in anims.EnumerateArray())
                {
                    var clip = new AnimationData { name = Str(an, "name"), playTimes = (int)Num(an, "playTimes", 0f) };
                    if (clip.name == null || arm.animations.ContainsKey(clip.name)) continue;
                    float frames = Num(an, "duration", 0f);
                    clip.duration = frames > 0f ? frames / arm.frameRate : 0f;
                    if (an.TryGetProperty("frame", out var frameList) && frameList.ValueKind == JsonValueKind.Array)
                    {
                        float at = 0f;
                        foreach (var f in frameList.EnumerateArray())
                        {
                            float time = at / arm.frameRate;
                            if (f.TryGetProperty("events", out var evs) && evs.ValueKind == JsonValueKind.Array)
                            {
                                foreach (var ev in evs.EnumerateArray())
                                {
                                    string n = Str(ev, "name");
                                    if (n != null) clip.events.Add(new KeyValuePair<float, string>(time, n));
                                }
                            }
                            string single = Str(f, "event");
                            if (single != null) clip.events.Add(new KeyValuePair<float, string>(time, single));
                            at += Num(f, "duration", 0f);
                        }
                    }
                    arm.animations[clip.name] = clip;
                    arm.animationNames.Add(clip.name);
                }
            }
            arm.defaultSkin = new SkinData();
            if (a.TryGetProperty("defaultActions", out var acts) && acts.ValueKind == JsonValueKind.Array)
            {
                foreach (var act in acts.EnumerateArray())
                {
                    arm.defaultAnimation = Str(act, "gotoAndPlay") ?? arm.defaultAnimation;
                }
            }
            return arm;
        }

        static string Str(JsonElement e, string key)
            => e.ValueKind == JsonValueKind.Object && e.TryGetProperty(key, out var v) && v.ValueKind == JsonValueKind.String ? v.GetString() : null;

        static float Num(JsonElement e, string key, float fallback)
            => e.ValueKind == JsonValueKind.Object && e.TryGetProperty(key, out var v) && v.ValueKind == JsonValueKind.Number ? (float)v.GetDouble() : fallback;
    }

    /// <summary>One armature of a model: its animations and its default skin.</summary>
    public class ArmatureData
    {
        public string name;
        public float frameRate = 24f;
        public string defaultAnimation;
        public SkinData defaultSkin;
        public readonly List<string> animationNames = new List<string>();
        public readonly Dictionary<string, AnimationData> animations = new Dictionary<string, AnimationData>();
    }

    /// <summary>One clip: its length in seconds (0: not given), play times and frame events.</summary>
    public class AnimationData
    {
        public string name;
        public float duration;
        public int playTimes;
        public readonly List<KeyValuePair<float, string>> events = new List<KeyValuePair<float, string>>();
    }

    public class SkinData
    {
    }

    /// <summary>A loaded texture atlas (nothing is kept: nothing is drawn).</summary>
    public class UnityTextureAtlasData
    {
    }
}
